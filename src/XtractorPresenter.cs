/*
 * Runs a radio data extraction session between a view and a radio model. It sets up the model's
 * connection, sends command sets to the radio and writes the returned text to log files named from
 * the radio's serial number. Button-driven operations run on a background task through
 * ExecuteMethodOnTask, and that method's continuations send failure handling and view re-enabling
 * to the GUI scheduler. The usual order is a log read, which stores the serial number used later
 * in live log names, then live setup, streaming and teardown. Auto mode waits for a network
 * adapter event and runs the same steps unattended. Failure paths clear the connection-complete
 * flag, so the next operation builds a new connection.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using System.Collections.Generic;

namespace APX_Radio_Xtractor
{
    internal class XtractorPresenter
    {
        /// <summary>
        /// These are the fixed parts of the log file names, joined with the serial number and a
        /// timestamp in the form MM_dd_yy_H_mm_ss.
        /// </summary>
        private readonly string m_logFileName = "General_";
        private readonly string m_liveLogFileName = "StreamLog_";
        private readonly string m_liveLogExtension = ".encgz";
        private readonly string m_resetLogName = "_Rdata.encgz";

        /// <summary>
        /// The default read wait is used for log reads and is restored after a config command. The
        /// minimum is set for config commands and for closing, so exit and reset calls wait less.
        /// </summary>
        private int m_readTimeOutDefault = 3000;
        /// <summary>
        /// In the shown code this value is only exposed through MaxRadioReadTimeout.
        /// </summary>
        private int m_maxRadioReadTimeout = 8000;
        private int m_minRadioReadTimeout = 100;
        /// <summary>
        /// This is the number of milliseconds slept after a valid adapter event, before auto
        /// processing starts.
        /// </summary>
        private int m_waitAfterEvent = 5000;

        private IXtractorView m_view;
        internal IRadioModel m_model;
        private string m_radioSerialNumber;
        private string m_logFilePath;
        private Logger m_dataLogger;
        /// <summary>
        /// This flag mirrors the model's flag, and only the ContinueProcessing setter should write
        /// it so that the two stay equal.
        /// </summary>
        private bool m_continue;
        /// <summary>
        /// This is set when the common log output contains the reset capture marker, and it decides
        /// whether the reset data block is also read.
        /// </summary>
        private bool m_resetHasOccurred;
        /// <summary>
        /// This is the running progress shown for the current task, and ProgressChanged wraps it
        /// back to 0.
        /// </summary>
        private int m_partial;
        private XtractorOutputParser m_outputParser;
        /// <summary>
        /// This guards ConfigureConnection, so the model's connection is built only once per
        /// session until a close or failure clears it.
        /// </summary>
        private bool m_connectionComplete;
        private IConnectionFactory m_connFactory;
        /// <summary>
        /// Each public entry point stores its command set here before starting work, and the
        /// background methods read it from here.
        /// </summary>
        private CommandSet m_commandSet;
        private int m_runNumber;
        private RadioPlatform m_radioPlatform;
        private NetworkAdapterMonitor m_networkMon;
        private PritatroSolutions.SubscriberTools.Library.AppInformationHandler m_appInfo
            = new PritatroSolutions.SubscriberTools.Library.AppInformationHandler(System.Reflection.Assembly.GetExecutingAssembly());

        public int MaxRadioReadTimeout
        {
            get { return m_maxRadioReadTimeout; }
            set { m_maxRadioReadTimeout = value; }
        }

        public string LogFilePath
        {
            get { return m_logFilePath; }
            set { m_logFilePath = value; }
        }

        public bool ContinueProcessing
        {
            // The model's flag is set as well, so a stop request also reaches the loops running
            // inside the model.
            set { m_continue = value; m_model.ContinueProcessing = value; }
            get { return m_continue; }
        }

        public bool AutoDetectEnabled
        {
            get;
            set;
        }

        public bool AutoRouteDeleteEnabled
        {
            get;
            set;
        }

        public bool AutoIpSelect
        {
            get;
            set;
        }

        /// <summary>
        /// This must be set before any operation starts a task, because ContinueWith throws
        /// ArgumentNullException when it gets a null scheduler.
        /// </summary>
        public System.Threading.Tasks.TaskScheduler GuiThreadContext
        {
            get;
            set;
        }

        /// <summary>
        /// Used to unit test by injecting a mock connection factory
        /// </summary>
        internal IConnectionFactory ConnFactory
        {
            set { m_connFactory = value; }
        }

        /// <summary>
        /// The model is assigned before ContinueProcessing is set, because that setter writes
        /// through to the model. Logs go to the application's startup folder unless LogFilePath is
        /// changed.
        /// </summary>
        public XtractorPresenter(IXtractorView view, IRadioModel model, RadioPlatform radioType, Logger logger)
        {
            m_view = view;
            m_model = model;
            m_model.Progress += new EventHandler<ProgressChangedEventArgs>(ProgressChanged);
            this.m_logFilePath = System.Windows.Forms.Application.StartupPath;
            ContinueProcessing = true;
            m_resetHasOccurred = false;
            m_runNumber = 1;
            m_outputParser = new XtractorOutputParser();
            m_connFactory = new ConnectionFactory();
            m_radioPlatform = radioType;
            m_dataLogger = logger;
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Increments accumulate and wrap to 0 once they reach 100. For example, 90 plus 15
            // gives 105, which becomes 0, and exactly 100 also shows as 0.
            m_partial += e.IncrementAmount;
            m_partial = m_partial < 100 ? m_partial : 0;
            m_view.UpdateCurrentTaskProgress(m_partial);
        }

        /// <summary>
        /// Perform the read log data operation. This function is used
        /// when the Read Logs button is clicked.
        /// </summary>
        /// <param name="cmdSet"></param>
        public void ReadLogInformation(CommandSet cmdSet)
        {
            m_commandSet = cmdSet;
            ExecuteMethodOnTask(ReadDataFromDevice);
        }

        /// <summary>
        /// Starts the sending of the commands to setup the data for live logging
        /// It does not start the live logging loop.
        /// </summary>
        /// <param name="cmdSet"></param>
        /// <returns></returns>
        public bool SendLiveDataSetup(CommandSet cmdSet)
        {
            bool successStatus = false;
            ContinueProcessing = true;
            m_commandSet = cmdSet;
            // This runs on the caller's thread rather than on a task. In auto mode the caller is
            // already the background task.
            m_partial = 0;

            try
            {
                m_view.UpdateStatusLabel("Sending Log Start Commands");
                m_model.SendCommands(m_commandSet.StartCommands);
                m_view.UpdateStatusLabel("Live Log Start Complete");
                successStatus = true;
            }
            catch (Exception ex)
            {
                // On failure the model, the connection flag and the view are reset before the
                // error is shown. ProcessException then rethrows any exception that is not a
                // socket, Xtractor or IO exception.
                m_model.ResetModel();
                m_connectionComplete = false;
                m_view.ResetView();
                ProcessException(ex);
            }

            return successStatus;
        }

        /// <summary>
        /// Starts the sending of the commands that will stop the continual reading of data.
        /// Does not stop the live logging loop.
        /// </summary>
        /// <param name="cmdSet"></param>
        /// <returns></returns>
        public void SendLiveDataTearDown(CommandSet cmdSet)
        {
            m_commandSet = cmdSet;
            ExecuteMethodOnTask(StopLiveData);
        }

        /// <summary>
        /// Starts the continuous reading of data.
        /// </summary>
        public void ReadLiveData()
        {
            ExecuteMethodOnTask(ReadDataStreamingFromDevice);
        }

        private void ExecuteMethodOnTask(Action methodToRun)
        {
            // The failure continuation runs only when the work faults, and otherwise it is
            // canceled. EnableView is chained to that continuation with no options, so it runs
            // after success, after failure, and even when TaskFailCleanup itself rethrows.
            System.Threading.Tasks.Task.Factory.StartNew(methodToRun).ContinueWith(TaskFailCleanup,
                System.Threading.CancellationToken.None, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted,
                    GuiThreadContext).ContinueWith(EnableView, GuiThreadContext);
        }

        private void TaskFailCleanup(System.Threading.Tasks.Task t1)
        {
            m_model.ResetModel();
            m_connectionComplete = false;
            m_view.ResetView();
            // The task's AggregateException wraps the exception thrown by the work, so its inner
            // exception is the one that gets classified and shown.
            ProcessException(t1.Exception.InnerException);
        }

        private void EnableView(System.Threading.Tasks.Task t)
        {
            m_view.EnableViewElements();
        }

        private bool ConfigureConnection()
        {
            // When the platform is neither APX nor XTS_XTL, nothing is configured and false is
            // returned, and callers then stop without touching the radio.
            if (!m_connectionComplete)
            {
                if (m_radioPlatform == RadioPlatform.APX)
                {
                    if (AutoIpSelect)
                    {
                        // With auto IP selection the factory picks the address. Otherwise the
                        // address typed into the view is used.
                        m_model.DataConnection = m_connFactory.GetTcpConnection();
                    }
                    else
                    {
                        m_model.DataConnection = m_connFactory.GetTcpConnection(m_view.IpAddress);
                    }

                    m_connectionComplete = true;
                    // These give the model the string it sends to enter debug mode and the reply
                    // it expects. For serial radios the expected reply is empty.
                    m_model.DebugEnterString = "radiodebugger\r\n";
                    m_model.DebugEnterResponse = "welcome to host";
                }
                else if (m_radioPlatform == RadioPlatform.XTS_XTL)
                {
                    m_model.DataConnection = m_connFactory.GetSerialConnection();
                    m_connectionComplete = true;
                    m_model.DebugEnterString = "AT_DEBUG\r";
                    m_model.DebugEnterResponse = "";
    
                }
            }
            return m_connectionComplete;
        }

        /// <summary>
        /// Sends a Command to update the runtime config options
        /// </summary>
        /// <param name="configCommand"></param>
        public void UpdateRadioConfig(string configCommand)
        {
            m_partial = 0;
            ContinueProcessing = true;
            // The minimum read wait is used for config commands, and the finally block restores
            // the default.
            m_model.ReadWaitTimer = m_minRadioReadTimeout;

            m_view.UpdateStatusLabel("Working");
            try
            {
                if (!ConfigureConnection()) { return; }
                // The command text is matched exactly. An unknown string falls to default and
                // sends nothing, but the connection has still been configured.
                switch (configCommand)
                {
                    case "Master Clear":
                        string warningMsg = "Proceeding with this command will clear all the\r\n" +
                                            "logging information in the Radio\n\nDo you wish to Continue?";
                        // Master Clear goes ahead only when the user answers Yes. A No answer
                        // still passes through the finally block.
                        if (System.Windows.Forms.DialogResult.Yes ==
                            m_view.DisplayMessageBox(warningMsg, "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning))
                        {
                            m_model.MasterClear();
                        }
                        break;
                    case "Arm Reset Capture":
                        m_view.DisplayMessageBox("Arming Reset Capture, Radio Will Reset on Completion", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        m_model.ArmReset();
                        break;
                    case "Disarm Reset Capture":
                        m_view.DisplayMessageBox("Dis-Arming Reset Capture, Radio Will Reset on Completion", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        m_model.DisarmReset();
                        break;
                    case "Force Capture":
                        m_view.DisplayMessageBox("Forcing Reset Capture, Radio Will Reset on Completion", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        m_model.ForceResetCapture();
                        break;
                    default:
                        break;
                }
            }
            catch (XtractorException ex)
            {
                m_model.ResetModel();
                m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (SocketException ex)
            {
                m_model.ResetModel();
                m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Only exceptions that are not Xtractor or socket exceptions are rethrown here,
                // after the model reset and the message.
                m_model.ResetModel();
                m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                throw;
            }
            finally
            {
                // The connection flag is cleared whatever the outcome, so every config command
                // builds a new connection.
                m_connectionComplete = false;
                m_view.EnableViewElements();
                m_model.ReadWaitTimer = m_readTimeOutDefault;
                m_view.UpdateStatusLabel("Ready");
            }
        }

        /// <summary>
        /// Base function for the main operation of reading the radio data.
        /// This is usually called from a seperate thread and is started from
        /// the button click event.
        /// </summary>
        private void ReadDataFromDevice()
        {
            string logFile = "";
            string currentDateTime = DateTime.Now.ToString("MM_dd_yy_H_mm_ss");
            string cumulativeData = "";
            StringBuilder outputData = new StringBuilder();

            m_model.ReadWaitTimer = m_readTimeOutDefault;
            m_view.UpdateStatusLabel("Reading Data");

            // When no connection can be configured the method returns with the status still
            // reading, and EnableView re-enables the view.
            if (!ConfigureConnection()) { return; }

            ContinueProcessing = true;
            m_resetHasOccurred = false;

            outputData.Append(currentDateTime + "\r\n");
            outputData.Append(m_appInfo.AppName + "  " + m_appInfo.AppVersionInfo + Environment.NewLine);
            outputData.Append("Command File Description: " + m_commandSet.Description + Environment.NewLine);

            // The common commands' output follows a header of the timestamp, the application name
            // and version, and the command file description.
            outputData.Append(m_model.GetLogData(m_commandSet.CommonCommands));


            // A stop request during the read skips the file write and the serial number lookup.
            if (!ContinueProcessing) { return; }

            cumulativeData = outputData.ToString();

            //Logic for reset data reading
            m_resetHasOccurred = cumulativeData.Contains("Capture RAM");

            // The serial number is kept in a field because the live logging methods use it later
            // in their file names.
            m_radioSerialNumber = m_outputParser.GetSerialNumber(cumulativeData);
            // The result has the form serial_General_timestamp.encgz.
            logFile = Path.Combine(m_logFilePath, m_radioSerialNumber + "_" + m_logFileName + currentDateTime + m_liveLogExtension);

            if (ContinueProcessing)
            {
                m_dataLogger.LogInfo(logFile, outputData);
            }

            if (ContinueProcessing && m_resetHasOccurred)
            {
                // The reset block goes to its own file, named serial_timestamp_Rdata.encgz.
                logFile = Path.Combine(m_logFilePath, (m_radioSerialNumber + "_" + currentDateTime + m_resetLogName));
                m_view.UpdateStatusLabel("Reading large data block will take several minutes");
                outputData = m_model.GetResetData();
                m_dataLogger.LogInfo(logFile, outputData);
            }

            m_view.UpdateCurrentTaskProgress(100);
            m_view.UpdateStatusLabel("Initial Setup Complete");
            System.Threading.Thread.Sleep(250);
        }



        /// <summary>
        /// Base function for the operation of sending the
        /// stop commands to the radio.
        /// </summary>
        private void StopLiveData()
        {
            m_view.UpdateStatusLabel("Sending Log Stop Commands");
            m_model.SendCommands(m_commandSet.StopCommands);
            m_view.UpdateStatusLabel("Ready");
            // Clearing the flag also clears the model's flag, which ends any loop in the model
            // that checks it.
            ContinueProcessing = false;
        }

        /// <summary>
        /// Base function for the operation of reading live data from
        /// the radio and writing it to the log file.
        /// </summary>
        private void ReadDataStreamingFromDevice()
        {
            string logFile = "";
            string currentDateTime = DateTime.Now.ToString("MM_dd_yy_H_mm_ss");

            StringBuilder outputData = new StringBuilder();

            m_view.UpdateStatusLabel("Live Logging Running");
            ContinueProcessing = true;
            m_view.UpdateCurrentTaskProgress(0);

            outputData.Append(currentDateTime + "\r\n");
            outputData.Append(m_appInfo.AppName + "  " + m_appInfo.AppVersionInfo + Environment.NewLine);
            // No line break follows the description, unlike in ReadDataFromDevice, so the streamed
            // data starts on the same line.
            outputData.Append("Command File Description: " + m_commandSet.Description);

            // This call returns when the model's streaming stops. That happens on a stop request,
            // a lost connection or the memory limit.
            outputData.Append( m_model.GetStreamingData());

            // The name uses the serial number stored by the latest ReadDataFromDevice, with the
            // form serial_StreamLog_timestamp.encgz.
            logFile = m_logFilePath + "\\" + m_radioSerialNumber + "_" + m_liveLogFileName + currentDateTime + m_liveLogExtension;

            m_dataLogger.LogInfo(logFile, outputData);

            m_runNumber++;
            m_view.UpdateCurrentTaskProgress(100);

            if (m_model.ConnectionLost)
            {
                // The throw faults the task, so TaskFailCleanup resets the model and view and
                // shows this message. Because the type is XtractorException, it is not rethrown.
                throw new XtractorException("Connection Lost - Radio may have reset\r\n");
            }
            else if (m_model.MaxMemoryUseageExceeded)
            {
                m_view.UpdateStatusLabel("Max log size exceeded, Creating a new log");
                // This starts a new task that writes a new file with a fresh timestamp, and this
                // task then ends.
                ReadLiveData();
            }
            else
            {
                m_view.UpdateStatusLabel("Live Log Complete");
            }

            System.Threading.Thread.Sleep(50);
        }

        public void SendForceCapture()
        {
            try
            {
                // A stopped live log has cleared the flag, which would skip the send.
                ContinueProcessing = true;
                List<string> cmdlist = new List<string>() { "err:capture" };
                m_view.UpdateStatusLabel("Sending Capture");
                m_model.SendCommands(cmdlist);
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
            finally
            {
                // These resets run whether or not the send succeeded, so every force capture ends
                // the session.
                ContinueProcessing = false;
                m_model.ResetModel();
                m_connectionComplete = false;
                m_view.ResetView();
            }
        }

        public void SendMenuCommand(String cmd)
        {
            try
            {
                List<string> cmdlist = new List<string>() { cmd };
                m_model.SendCommands(cmdlist);
            }
            catch (Exception ex)
            {
                // ProcessException rethrows unlisted exception types, and in that case the reset
                // steps below are not reached.
                ProcessException(ex);
                ContinueProcessing = false;
                m_model.ResetModel();
                m_connectionComplete = false;
                m_view.ResetView();
            }
        }

        private void ProcessException(Exception ex)
        {
            m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            Type exceptionType = ex.GetType();

            // The type must match exactly, so subclasses such as FileNotFoundException are not
            // matched and are rethrown.
            if (exceptionType != typeof(SocketException)
                && exceptionType != typeof(XtractorException)
                && exceptionType != typeof(IOException))
            {
                throw ex;
            }
        }

        public void Close()
        {
            m_connectionComplete = false;
            // The minimum read wait shortens the exit and reset exchanges.
            m_model.ReadWaitTimer = m_minRadioReadTimeout;
            // Exit runs before Reset, and each catches only IOException, so other failures
            // propagate to the caller.
            Exit();
            Reset();
        }

        /// <summary>
        /// Send an Exit -> if radio isn't connected this exception is handled
        /// </summary>
        private void Exit()
        {
            try
            {
                m_model.ExitDebug();
            }
            catch (IOException ex)
            {
                m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Send a Reset -> if radio has not been put in debug mode yet (no exception or 
        /// error message is displayed)
        /// </summary>
        private void Reset()
        {
                try
                {
                    m_model.ResetModel();
                }
                catch (IOException ex)
                {
                    m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }

        }

        public void EnableAutoStart(CommandSet autoSet)
        {
            m_commandSet = autoSet;

            // The monitor calls NetworkAdapterConnected when adapter events arrive.
            m_networkMon = new NetworkAdapterMonitor(NetworkAdapterConnected);
            m_networkMon.StartInsertionDetector();

            m_view.UpdateStatusLabel("Waiting for Device");
        }

        public void NetworkAdapterConnected(object sender, System.Management.EventArrivedEventArgs e)
        {
            // Only events that the monitor validates are handled. Stopping the detector first
            // keeps further events from starting a second run.
            if (m_networkMon.ValidateMotRadioEvent(e))
            {
                m_networkMon.StopInsertionDetector();
                // The sleep blocks the event handler thread for m_waitAfterEvent milliseconds
                // before the work moves to a task.
                System.Threading.Thread.Sleep(m_waitAfterEvent);
                ExecuteMethodOnTask(RunAutoProcessing);
            }
        }

        /// <summary>
        /// Steps run in a fixed order. The read sets the serial number used in the live log names,
        /// the route is deleted before live setup, and live setup must succeed before streaming. A
        /// failed setup has already reset the model and view, so streaming is skipped and the
        /// detector is re-armed.
        /// </summary>
        private void RunAutoProcessing()
        {
            ReadDataFromDevice();
            if (AutoRouteDeleteEnabled)
            {
                DeleteRoute();
            }
            if (SendLiveDataSetup(m_commandSet))
            {
                ReadContinuousData();
            }
            if (AutoDetectEnabled)
            {
                m_networkMon.StartInsertionDetector();
                m_view.UpdateStatusLabel("Waiting for Device");
            }
        }

        /// <summary>
        /// This is the auto-mode counterpart of ReadDataStreamingFromDevice. A lost connection
        /// returns quietly instead of throwing, after dropping the connection, so RunAutoProcessing
        /// can go on to re-arm the detector for the next radio.
        /// </summary>
        private void ReadContinuousData()
        {
            // A stop request, such as one from CloseAutoDetect or from a failed setup, ends the
            // recursion before any file is written.
            if (!ContinueProcessing) { return; }


            string logFile = "";
            string currentDateTime = DateTime.Now.ToString("MM_dd_yy_H_mm_ss");
            StringBuilder outputData = new StringBuilder();

            m_view.UpdateStatusLabel("Live Logging Running");
            ContinueProcessing = true;
            m_view.UpdateCurrentTaskProgress(0);

            outputData.Append(currentDateTime + "\r\n");
            outputData.Append(m_appInfo.AppName + "  " + m_appInfo.AppVersionInfo + Environment.NewLine);
            outputData.Append("Command File Description: " + m_commandSet.Description);
            outputData.Append(m_model.GetStreamingData());
            // As in ReadDataStreamingFromDevice, the name uses the serial number read earlier in
            // the same auto run.
            logFile = m_logFilePath + "\\" + m_radioSerialNumber + "_" + m_liveLogFileName + currentDateTime + m_liveLogExtension;

            m_dataLogger.LogInfo(logFile, outputData);

            m_view.UpdateCurrentTaskProgress(100);

            if (m_model.ConnectionLost)
            { 
                // The dead link is dropped, so closing auto mode does not try to exit its debugger.
                m_model.ResetModel();
                // With the flag cleared, CloseAutoDetect skips its stop and exit sequence.
                m_connectionComplete = false;
                return; 
            }
            else if (m_model.MaxMemoryUseageExceeded)
            {
                m_view.UpdateStatusLabel("Max log size exceeded, Creating a new log");
                // Unlike the manual path, this recursion stays on the same task, so
                // RunAutoProcessing waits until streaming really ends.
                ReadContinuousData();
            }
            else
            {
                m_view.UpdateStatusLabel("Live Log Complete");
            }

            System.Threading.Thread.Sleep(50);
        }

        public void CloseAutoDetect()
        {
            try
            {
                // This needs EnableAutoStart to have created the monitor first.
                m_networkMon.StopInsertionDetector();
                if (m_connectionComplete)
                {
                    ContinueProcessing = false;
                    // Let the continous reading come to a natural end...
                    System.Threading.Thread.Sleep(1000);
                    // The stop commands come from the command set that was stored when auto start
                    // was enabled.
                    StopLiveData();
                    m_connectionComplete = false;
                    m_model.ReadWaitTimer = m_minRadioReadTimeout;
                    m_model.ExitDebug();
                    m_model.ResetModel();
                }
            }
            catch (IOException ex)
            {
                // Only IOException is caught here, and other exceptions propagate to the caller.
                m_view.DisplayMessageBox("Radio Operation Failed: " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

        private void DeleteRoute()
        {
            System.Diagnostics.ProcessStartInfo startInfoData = new System.Diagnostics.ProcessStartInfo();
            startInfoData.FileName = "route";
            startInfoData.RedirectStandardOutput = true;
            startInfoData.RedirectStandardError = true;
            startInfoData.UseShellExecute = false;
            startInfoData.CreateNoWindow = true;

            // Only the first address found for devices matching the given text is used. An empty
            // list or an unparseable address skips the route deletion.
            List<string> ipList = PritatroSolutions.SubscriberTools.Library.PortUtility.FindDeviceIPAddresses("APX");

            IPAddress routeAddress;
            if (ipList.Count > 0 && IPAddress.TryParse(ipList[0], out routeAddress))
            {
                // The argument asks the system route command to delete the default route through
                // the radio's address.
                startInfoData.Arguments = "delete 0.0.0.0 " + routeAddress.ToString();

                PerformSysCmd(startInfoData);
                m_view.UpdateStatusLabel("Radio Route Table Entry Deleted");
            }
        }

        private void PerformSysCmd(System.Diagnostics.ProcessStartInfo startInfoData)
        {
            string sCurrentResult = "";
            string tempEx = "";

            using (System.Diagnostics.Process proc = System.Diagnostics.Process.Start(startInfoData))
            {
                // The wait is at most 1000 milliseconds, and then both output streams are read to
                // the end.
                proc.WaitForExit(1000);
                using (StreamReader myOutput = proc.StandardOutput)
                {
                    sCurrentResult = myOutput.ReadToEnd();
                }
                using (StreamReader myOutput = proc.StandardError)
                {
                    tempEx = myOutput.ReadToEnd();
                }
            }

            // Missing administrator rights are reported as an ArgumentException. In auto mode this
            // faults the task, and ProcessException rethrows it, since that type is not in its
            // list.
            if (sCurrentResult.Contains("requires elevation"))
            {
                throw new ArgumentException(sCurrentResult + "Check that the application is being run as Administrator");
            }
            else if (tempEx.Length > 0)  // Check if anything was written to standard error.
            {
                throw new ArgumentException(tempEx);
            }
        }
    }
}
