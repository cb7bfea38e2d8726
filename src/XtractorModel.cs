using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Class used to get log and reset log data from the radio
    /// </summary>
    class XtractorModel : IRadioModel
    {       
        // This class contains all the information and functionality to interface
        // with the radio, including issuing commands, and saving the response
        private XtractorOutputParser m_outputParser;
        private IConnection m_dataConnection;
        private bool m_continue;
        private bool m_continueHealthCheck;
        private Thread m_healthThread;

        /// <summary>
        /// Major increments are per command; minor increments are per read chunk.
        /// </summary>
        private int m_progressIncrementMajor = 10;
        private int m_progressIncrementMinor = 5;
        
        /// <summary>
        /// These run before any configured commands on every log capture.
        /// </summary>
        private List<string> m_defaultcmdBuffer = new List<string>() {"VER", "ERR:DUMP"}; //assign default commands
        private readonly string m_resetCommand = "err:rcdump\r\n";
        private Encoding m_encode = new ASCIIEncoding();
        /// <summary>
        /// Quiet time after a burst before checking again; a gap shorter than this does not end a
        /// response.
        /// </summary>
        private int m_readWaitTimer = 3000; //3 second timeout

        /// <summary>
        /// The progress event handler
        /// </summary>       
        public event EventHandler<ProgressChangedEventArgs> Progress;

        public string DebugEnterString { get; set; }
        public string DebugEnterResponse { get; set; }

        public IConnection DataConnection { get { return m_dataConnection; } set { m_dataConnection = value; } }
        public bool ContinueProcessing { get { return m_continue; } set { m_continue = value; } }
        public bool MaxMemoryUseageExceeded { get; set; }
        public int ReadWaitTimer { get { return m_readWaitTimer; } set { m_readWaitTimer = value; }  }
        public double MaxFileSize { get; set; }
        public bool ConnectionLost { get; set; }

        /// <summary>
        /// Constructor for the XtracorModel
        /// </summary>
        public XtractorModel()
        {
            m_continue = true;
            // Compared against the builder length in characters, which equals bytes for ASCII.
            MaxFileSize = (10 * 1000 * 1000); // 10 MB 
            m_outputParser = new XtractorOutputParser();
        }
        /// <summary>
        /// Used to determine which platform type this radio is
        /// </summary>
        /// <param name="data">the radio response data</param>
        /// <returns>the determined model</returns>
        private ModelType GetRadioModelType(StringBuilder data)
        {
            ModelType mType = m_outputParser.GetPlatformType(data.ToString());
            // Unknown stops MasterClear before any model-specific clear is sent.
            if (mType == ModelType.Unknown)
            {
                throw new XtractorException("Unable to read model number");
            }
            return mType;
        }

        /// <summary>
        /// Gets the log data from the radio 
        /// </summary>
        /// <returns>the error log data and progress</returns>
        public StringBuilder GetLogData(List<string> cmdSet)
        {            
            // Reset because a stop request from an earlier run would otherwise skip every command.
            m_continue = true; // allow the capture loop to run
            
            StringBuilder logString = new StringBuilder();
            // Opens the link and enters the debugger first when it is not already open.
            logString.Append(CheckDebuggerStreamAvailability());

            //send the default commands,
            // then send any specified in configuration file
            List<string> cmdList = new List<string>();
            cmdList.AddRange(m_defaultcmdBuffer);
            cmdList.AddRange(cmdSet);            
            
            //--Issue the commands to print the data of interest
            foreach (string diagData in cmdList)
            {
                if (!m_continue)
                {                    
                    break;
                }
                
                // Any command containing "sleep", in any case, is treated as a delay and never
                // sent to the radio.
                if (diagData.ToLower().Contains("sleep"))
                {
                    //stop processing and wait for the requested time
                    CheckCommandForSleepSetting(diagData);
                }
                else
                {
                    //write the command, and read the response
                    m_dataConnection.Write(diagData + "\r\n");
                    // Each response in the log is preceded by the command that produced it.
                    logString.Append("\r\nSending Radio debugger Command " + diagData + "\r\n");
                    ReadDebuggerResponse(logString);
                    OnProgressChanged(m_progressIncrementMajor);
                }
            }

            return logString;
        }

        /// <summary>
        /// Read the reset data off of the radio
        /// </summary>
        /// <returns>the reset data log</returns>
        public StringBuilder GetResetData()
        {
            // Reset so that a previous stop request does not cut this capture short.
            m_continue = true; //allow the capture loop to run
            
            StringBuilder logString = new StringBuilder();
            logString.Append(CheckDebuggerStreamAvailability());
            m_dataConnection.Write(m_resetCommand);
            // The command already ends in CRLF and AppendLine adds one more, leaving a blank line.
            logString.AppendLine("\r\nSending Radio debugger Command " + m_resetCommand);
            ReadDebuggerResponse(logString);
            OnProgressChanged(m_progressIncrementMinor);
            
            return logString;
        }

        /// <summary>
        /// Used to send commands to the radio
        /// </summary>
        /// <param name="cmdSet">the set of commands to resend to the radio</param>
        public void SendCommands(List<string> cmdSet)
        {            
            foreach (string diagData in cmdSet)
            {
                // Checked before each command, so a stop takes effect between commands, not during
                // a sleep.
                if (!ContinueProcessing)
                {
                    return;
                }

                if (diagData.ToLower().Contains("sleep"))
                {
                    //stop processing and wait for the requested time
                    CheckCommandForSleepSetting(diagData);
                } 
                else
                {

                    //write the command, and read the response
                    m_dataConnection.Write(diagData + "\r\n");
                    // Responses are not read here; the pause only spaces commands out so the radio
                    // can keep up.
                    Thread.Sleep(250);
                }
            }
        }
        
        /// <summary>
        /// Read the radio's streaming data that we are monitoring
        /// </summary>
        /// <returns>the radio's streaming data</returns>
        public StringBuilder GetStreamingData()
        {
            StringBuilder responseData = new StringBuilder();
            ReadDebuggerStreamingResponse(responseData);
            return responseData;
        }
        
        /// <summary>
        /// Used to generate a status event
        /// </summary>
        /// <param name="increment">the amount to advance the progress by</param>
        private void OnProgressChanged(int increment)
        {
            if(Progress != null)
            {
                Progress.Invoke(this, new ProgressChangedEventArgs() { IncrementAmount = increment });
            }
        }
               
        /// <summary>
        /// Used to clear the radio's data 
        /// </summary>
        public void MasterClear()
        {
            StringBuilder responseData = new StringBuilder();

            SendRadioConfigureCommand("VER\r\n");
            // The VER output is kept so the model type can be read from it below.
            ReadDebuggerResponse(responseData);

            SendRadioConfigureCommand("err:clear\r\n");
            ReadDebuggerResponse(responseData);
            // Gives the radio time to finish clearing before further commands are sent.
            Thread.Sleep(2000);

            // Throws when the model cannot be read, leaving the connection open and the extra
            // clears unsent.
            ModelType mType = GetRadioModelType(responseData);

            // Mobiles and consolettes need extra clear commands beyond the base one.
            if (mType == ModelType.Mobile || mType == ModelType.Consolette)
            {
                SendRadioConfigureCommand("MCH:init\r\n");
                ReadDebuggerResponse(responseData);

                SendRadioConfigureCommand("MCH:1:err:clear\r\n");
                ReadDebuggerResponse(responseData);

                // Consolettes additionally clear the buffer at index 4.
                if (mType == ModelType.Consolette)
                {
                    SendRadioConfigureCommand("MCH:4:err:clear\r\n");
                    ReadDebuggerResponse(responseData);
                }
            }

            SendRadioConfigureCommand("EXIT_DEBUG\r\n");
            ReadDebuggerResponse(responseData);         
            CloseConnections();
        }

        /// <summary>
        /// Arm the reset counter persistant data
        /// </summary>
        public void ArmReset()
        {
            SendRadioConfigureCommand("err:rcarm\r\n");
            // Each one-shot configure command closes the link, so the next operation enters the
            // debugger again.
            CloseConnections();
        }

        /// <summary>
        /// Disarm the reset counter persistant data
        /// </summary>
        public void DisarmReset()
        {
            SendRadioConfigureCommand("err:rcdisarm\r\n");
            CloseConnections();
        }

        /// <summary>
        /// Force the radio to create a RESET LOG (RCDUMP)
        /// </summary>
        public void ForceResetCapture()
        {
            SendRadioConfigureCommand("err:capture\r\n");
            CloseConnections();
        }

        /// <summary>
        /// Used to send commands to the radio and configure it
        /// </summary>
        /// <param name="command">the command (including carriage return)</param>
        private void SendRadioConfigureCommand(string command)
        {            
            // Ensures the debugger is entered first; its response is thrown away here.
            CheckDebuggerStreamAvailability();
            m_dataConnection.Write(command);
            Thread.Sleep(500); //delay to allow the radio to perform the desired diagnostic function               
        }

        /// <summary>
        /// Check to see if the debugger is available on the radio, entering it if the connection is not open
        /// </summary>
        /// <returns>the response data from entering the debugger</returns>
        private string CheckDebuggerStreamAvailability()
        {
            StringBuilder responseData = new StringBuilder();
            if (!m_dataConnection.IsOpen)
            {
                // Enter the Abat debugger 
                m_dataConnection.Open();
                responseData.Append("Entering Radio Debugger\r\n");
                m_dataConnection.Write(DebugEnterString);
                // The response is lowercased before matching, so DebugEnterResponse must be lower
                // case to ever match.
                ReadDebuggerResponse(responseData);

                if (!responseData.ToString().ToLower().Contains(DebugEnterResponse))
                {
                    // Closed so the next operation opens the link and enters the debugger again.
                    m_dataConnection.Close();
                    throw new XtractorException("Error Entering Radio Debugger");
                }
                // The health thread is started only after the debugger was entered successfully.
                m_continueHealthCheck = true;
                m_healthThread = new Thread(new ThreadStart(HealthCheck));
                m_healthThread.Name = "HealthThread";
                m_healthThread.Start();
            }          
            return responseData.ToString();
        }

        /// <summary>
        /// Used to close the debug port and network sockets
        /// </summary>
        private void CloseConnections()
        {
            if (m_dataConnection != null)
            {
                if (m_healthThread != null)
                {
                    m_continueHealthCheck = false;
                    // Join can wait up to one 3 second sleep of the health loop.
                    m_healthThread.Join();
                }
                // Closing after the join keeps the health thread from touching a closed stream.
                m_dataConnection.Close();
            }
        }

        /// <summary>
        /// Used to read the response from a radio command
        /// </summary>
        /// <param name="respData">the data returned from the radio</param>
        private void ReadDebuggerResponse(StringBuilder respData)
        {
            string tempString = "";
            if(m_dataConnection == null)
            {
                throw new XtractorException("Debugger Stream is not available");
            }

            Thread.Sleep(100); //give a little time for the radio to start preparing data to send back
            // The outer loop ends only after a full ReadWaitTimer passes with nothing new
            // arriving.
            while (m_continue && m_dataConnection.IsDataAvailableToRead())
            {
                while (m_continue && m_dataConnection.IsDataAvailableToRead())
                {
                    tempString = m_dataConnection.Read();
                    // Strips NUL characters from the radio's padding.
                    tempString = tempString.Replace("\0", ""); //cleanup any empty brackets in the string
                    respData.Append(tempString);
                    OnProgressChanged(m_progressIncrementMinor);
                    Thread.Sleep(50); //sleep a bit so we can receive the data fully 
                }
                
                // Every response costs at least this wait, 3 seconds by default, once any data has
                // arrived.
                Thread.Sleep(m_readWaitTimer);
            }        
        }

        /// <summary>
        /// Similar to Read Debugger Response (but for polling that doesn't require the polling to stop)
        /// </summary>
        /// <param name="respData">the data passed in to add to</param>
        private void ReadDebuggerStreamingResponse(StringBuilder respData)
        {
            string tempString = "";
            int readSleepTime = 10;
            // Flags reset so the caller sees only this run's outcome.
            MaxMemoryUseageExceeded = false;
            ConnectionLost = false;
            if (m_dataConnection == null)
            {
                throw new XtractorException("Debugger Stream is not available");
            }

            int pollCount = 0;
            // 5000 / 10 = 500 idle polls, about 5 seconds without data before a probe is sent.
            int PollSetAmount = 5000/readSleepTime; //about 5 seconds

            while (m_continue)
            {
                while (m_continue && m_dataConnection.IsDataAvailableToRead())
                {
                    tempString = m_dataConnection.Read();
                    tempString = tempString.Replace("\0", ""); //cleanup any empty brackets in the string
                    respData.Append(tempString);

                    // Checked after the append, so the result can exceed MaxFileSize by one read
                    // plus the marker.
                    if (respData.Length > MaxFileSize)
                    {
                        respData.Append("MAX FILE LENGTH REACHED");
                        MaxMemoryUseageExceeded = true;
                        return;
                    }

                    OnProgressChanged(m_progressIncrementMinor);
                    Thread.Sleep(readSleepTime); //sleep a bit so we can receive the data fully 
                    // Any received data restarts the idle count.
                    pollCount = 0; //reset our polling wait counter
                }
                Thread.Sleep(readSleepTime);
                pollCount++;
                
                if(pollCount > PollSetAmount)
                {
                    //send some bytes to see if the connection is still available
                    try
                    {
                        // Writing to a dropped socket throws, which is how a lost link is detected
                        // while idle.
                        m_dataConnection.Write("Xtractor_App_Poll_Cmd_Ignore\r\n");
                    }
                    catch (Exception)
                    {
                        //we lost the connection
                        ConnectionLost = true;
                        return;
                    }
                    pollCount = 0;
                }
            }
        }
        
        /// <summary>
        /// Used to exit the debugger
        /// </summary>
        public void ExitDebug()
        {
            SendRadioConfigureCommand("EXIT_DEBUG\r\n");
        }

        /// <summary>
        /// Used to reset the radio and close the debug connections
        /// </summary>
        public void ResetModel()
        {
            CloseConnections();
        }

        /// <summary>
        /// Used to read a specified number of milliseconds from the command (for instance if we need to wait after sending an SDM Command)
        /// </summary>
        /// <param name="command">the command containing the desired sleep time</param>
        private void CheckCommandForSleepSetting(string command)
        {
            try
            {
                // For "sleep:1500" this starts after the colon and gives 1500; with no colon
                // IndexOf gives -1, so the start is 0 and no wait happens.
                int sleepStart = command.IndexOf(":") + 1;
                int sleepAmount = 0;
                if (sleepStart > 0)
                {
                    // Text that does not parse throws and is caught below, so the sleep is
                    // skipped.
                    sleepAmount = int.Parse(command.Substring(sleepStart));
                }
                // A negative value other than -1 throws here and is ignored the same way; -1 would
                // block forever.
                Thread.Sleep(sleepAmount);
            }
            catch (Exception)
            {
                //ignore format errors and dont wait
            }
        }
        /// <summary>
        /// Used to poll the connection in between reads - we have found some instances where all reads fail until the connection is closed
        /// </summary>
        private void HealthCheck()
        {
            try
            {
                while (m_continueHealthCheck)
                {
                    // Periodic access to the stream makes a broken socket throw here, so the link
                    // can be closed.
                    m_dataConnection.IsDataAvailableToRead();                   
                    Thread.Sleep(3000);
                }
            }
            catch (Exception)
            {
                // Closing makes IsOpen false so the next operation reconnects.
                m_dataConnection.Close();
            }
        }
    }
}
