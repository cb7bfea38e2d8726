/*
 * Implements the main window as the IXtractorView that XtractorPresenter drives. The constructor
 * builds the controls, loads a command set from the command file into the menus, and restores the
 * platform and IP choices from the executable's .config file; Form1_Load then shows the menu items
 * named in the command set and creates the presenter. Button and menu handlers disable the
 * controls, give the presenter the GUI thread's scheduler and hand the work to it. The button
 * captions ("&Connect"/"&Disconnect", "&Start Log"/"&Stop Log") double as the session state that
 * EnableViewElements reads to decide what to re-enable. Closing the window saves the settings and
 * cleans up any open session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PritatroSolutions.SubscriberTools.Library;
using APX_Radio_Xtractor.BackEnd;
using System.Threading.Tasks;
using System.Configuration;
using System.Globalization;

namespace APX_Radio_Xtractor
{
    public partial class Form1 : Form, IXtractorView
    {
        /// <summary>
        /// Null until Form1_Load calls CreatePresenter, and replaced on every radio type change, so
        /// any handler that can fire during construction must check it for null.
        /// </summary>
        internal XtractorPresenter m_presenter;

        /// <summary>
        /// Set when the user declines the warning or the command file fails to load; the window is
        /// still built, and Form1_Load reads this flag to exit.
        /// </summary>
        private bool m_initFail;
        private CommandListHandler m_cmdListHandler;
        /// <summary>
        /// Loaded once in InitApp; it supplies the menu item names for ConfigMenu, the dynamic
        /// command lookup, and is passed to every presenter call that starts a session.
        /// </summary>
        private CommandSet m_commandSet;
        /// <summary>
        /// Last folder picked in the browse dialog; it seeds the dialog and becomes the presenter's
        /// log path, starting at the application's startup folder.
        /// </summary>
        private string m_browseButtonFilePath = Application.StartupPath;
        private string m_commandFileName = "Xtractor_commandFile.encgz";
        /// <summary>
        /// Starts as APX; LoadConfigFile or the radio type menu can switch it, and each new
        /// presenter is built with the current value.
        /// </summary>
        private RadioPlatform m_selectedRadioType = RadioPlatform.APX;
        private AppInformationHandler m_guiInfo = new AppInformationHandler(System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// InitializeComponent must come first because InitApp and LoadConfigFile both touch
        /// controls; LoadConfigFile still runs when InitApp has failed.
        /// </summary>
        internal Form1(IRadioModel model)
        {
            InitializeComponent();
            InitApp();
            LoadConfigFile();
        }

        private void InitApp()
        {
            this.Text = m_guiInfo.AppName + "  " + m_guiInfo.AppVersionInfo;

            using (UserWarning warning = new UserWarning())
            {
                // A declined warning skips loading the command file, leaving m_commandSet null,
                // which is why Form1_Load exits before ConfigMenu.
                if (warning.DisplayWarn(m_guiInfo.AppVersionInfo) == false)
                {
                    m_initFail = true;
                    return;
                }
            }
            try
            {
                m_cmdListHandler = new CommandListHandler();
                m_commandSet = m_cmdListHandler.GetCommandSet(m_commandFileName);

                //add any dynamic additions to the command menu
                if (m_commandSet.DynamicCommands.Count > 0)
                {
                    foreach (string dyn in m_commandSet.DynamicCommands.Keys)
                    {
                        // Each key becomes a Commands submenu item whose text is the key itself;
                        // dynCommandStripMenuItem1_Click relies on that to look the command up
                        // again.
                        dynCmdToolStripMenuItem1.DropDownItems.Add(dyn, null, dynCommandStripMenuItem1_Click);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or building the menu is reported and ends the app at
                // load.
                DisplayMessageBox("Error loading the command file, check the command file and re-run the application. Additional Info: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_initFail = true;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally and disposed once the user closes it.
            using (AboutBox1 ab = new AboutBox1())
            {
                ab.AppName = m_guiInfo.AppName;
                ab.Version = m_guiInfo.AppVersionInfo;
                ab.CopyRight = m_guiInfo.CopyrightInfo;
                ab.CreatorName = "For information/support for this application, please contact your Pritatro Field Service Representative.";
                ab.AboutBoxCompanyName = m_guiInfo.CompanyName;
                ab.ToolLink = "";
                ab.ShowDialog();
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves the text box, the presenter's log path and the remembered
        /// folder all unchanged.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            //set the folder to launch in
            folderBrowserDialog1.SelectedPath = m_browseButtonFilePath;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                LogFolderTextBox.Text = folderBrowserDialog1.SelectedPath;
                m_presenter.LogFilePath = folderBrowserDialog1.SelectedPath;
                m_browseButtonFilePath = folderBrowserDialog1.SelectedPath;
            }
        }

        private void allToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Shared by the four radio configuration items; the item's caption, for example "Force
            // Capture", is passed as the configuration name, so changing a caption changes what
            // the presenter receives. Nothing here re-enables the controls; that is left to a
            // later EnableViewElements call.
            ToolStripMenuItem senderBtn = (ToolStripMenuItem)sender;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            DisableViewElements();
            m_presenter.UpdateRadioConfig(senderBtn.Text);

        }
        /// <summary>
        /// Returns the text as typed; the format is only checked in ConnectButton_Click.
        /// </summary>
        public string IpAddress { get { return IpAddressTextBox.Text; } }

        /// <summary>
        /// Picks the state from the captions: "&amp;Connect" means idle, "&amp;Stop Log" means
        /// logging, anything else means connected. While auto detect is checked only the progress
        /// bar and cursor are reset, so the controls stay as auto mode left them.
        /// </summary>
        public void EnableViewElements()
        {
            CurrentTaskprogressBar.Value = 0;
            this.Cursor = Cursors.Default;

            // Do not update the busyness if auto mode is enabled for APX - too many state changes
            if (!AutoStartCheckBox1.Checked)
            {
                if (ConnectButton.Text == "&Connect")
                {
                    EnableInitialElements();
                }
                else if (startbutton.Text == "&Stop Log")
                {
                    EnableStartedConfig();
                }
                else
                {
                    EnableConnectedConfig();
                }
            }
        }

        /// <summary>
        /// Turns off every interactive control; the Enable methods then switch subsets back on, so
        /// they assume this has run first.
        /// </summary>
        private void DisableViewElements()
        {
            CurrentTaskprogressBar.Value = 0;

            startbutton.Enabled = false;
            ConnectButton.Enabled = false;
            BrowseButton.Enabled = false;
            cancelButton.Enabled = false;
            radioConfigurationToolStripMenuItem.Enabled = false;
            forceCaptureImmedToolStripMenuItem1.Enabled = false;
            dynCmdToolStripMenuItem1.Enabled = false;
            radioTypeToolStripMenuItem.Enabled = false;
            IPselectToolStripMenuItem1.Enabled = false;
            ipAddressGroupBox.Enabled = false;
            AutoStartCheckBox1.Enabled = false;
            routeDeleteCheckBox1.Enabled = false;

        }

        /// <summary>
        /// Restores the idle controls but never touches the start button, which stays as the caller
        /// left it. For XTS/XTL the auto detect and route delete boxes are not changed here.
        /// </summary>
        private void EnableInitialElements()
        {
            ConnectButton.Enabled = true;
            radioConfigurationToolStripMenuItem.Enabled = true;
            forceCaptureImmedToolStripMenuItem1.Enabled = false;
            dynCmdToolStripMenuItem1.Enabled = false;
            radioTypeToolStripMenuItem.Enabled = true;
            toolStripStatusLabel1.Text = "Ready";
            BrowseButton.Enabled = true;
            cancelButton.Enabled = false;
            IPselectToolStripMenuItem1.Enabled = true;
            if (m_selectedRadioType == RadioPlatform.APX)
            {
                // if Auto is unselected, then show IP box. If Auto selected, hide IP box..if visible
                if (autoIPSelectionToolStripMenuItem.Checked)
                {
                    AutoStartCheckBox1.Enabled = true;
                    // The handler is detached while unchecking so that clearing the box does not
                    // run the stop-auto-mode path with its waits and reset message.
                    AutoStartCheckBox1.CheckedChanged -= AutoStartCheckBox1_CheckedChanged;
                    AutoStartCheckBox1.Checked = false;
                    AutoStartCheckBox1.CheckedChanged += AutoStartCheckBox1_CheckedChanged;
                    routeDeleteCheckBox1.Enabled = true;
                    routeDeleteCheckBox1.Checked = false;
                }
                else
                {
                    ipAddressGroupBox.Enabled = true;
                    AutoStartCheckBox1.Enabled = false;
                    AutoStartCheckBox1.CheckedChanged -= AutoStartCheckBox1_CheckedChanged;
                    AutoStartCheckBox1.Checked = false;
                    AutoStartCheckBox1.CheckedChanged += AutoStartCheckBox1_CheckedChanged;
                    routeDeleteCheckBox1.Enabled = false;
                    routeDeleteCheckBox1.Checked = false;
                }
            }
        }

        /// <summary>
        /// Connected but not logging: Browse and the configuration menu stay off from the earlier
        /// DisableViewElements call.
        /// </summary>
        private void EnableConnectedConfig()
        {
            ConnectButton.Enabled = true;
            startbutton.Enabled = true;
            cancelButton.Enabled = true;
            forceCaptureImmedToolStripMenuItem1.Enabled = true;
            AutoStartCheckBox1.Enabled = false;
            routeDeleteCheckBox1.Enabled = false;
            IPselectToolStripMenuItem1.Enabled = false;
        }

        /// <summary>
        /// Only turns controls on, so Connect, Browse and the configuration menu stay disabled
        /// while logging.
        /// </summary>
        private void EnableStartedConfig()
        {
            startbutton.Enabled = true;
            cancelButton.Enabled = true;
            forceCaptureImmedToolStripMenuItem1.Enabled = true;
            dynCmdToolStripMenuItem1.Enabled = true;
        }

        /// <summary>
        /// Captions are reset before EnableInitialElements so that later EnableViewElements calls
        /// also see the idle state.
        /// </summary>
        public void ResetView()
        {
            DisableViewElements();
            startbutton.Enabled = false;
            startbutton.Text = "&Start Log";
            ConnectButton.Text = "&Connect";
            EnableInitialElements();
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            // The IP is only validated for manual selection on APX; an invalid address returns
            // before any control is disabled.
            if (!autoIPSelectionToolStripMenuItem.Checked
                 && m_selectedRadioType == RadioPlatform.APX)
            {
                if (IpAddressUtility.CheckIPformats(IpAddressTextBox.Text))
                {
                    errorProvider1.Clear();
                }
                else
                {
                    errorProvider1.SetError(this.IpAddressTextBox, "IP Address not in a valid format");
                    return;
                }
            }

            //set the presenter of the current GUI thread for updating the view
            m_presenter.GuiThreadContext = TaskScheduler.FromCurrentSynchronizationContext();

            // The scheduler is captured on this UI thread just before, so that the presenter's
            // work started below can post view updates back here.
            DisableViewElements();

            if (ConnectButton.Text == "&Connect")
            {
                ConnectButton.Text = "&Disconnect";
                cancelButton.Enabled = true;
                // Cancel is enabled so a log read in progress can be abandoned.
                m_presenter.ReadLogInformation(m_commandSet);
            }
            else
            {
                // CleanUp sets the caption back to "&Connect", so EnableViewElements then restores
                // the idle controls.
                this.CleanUp(true);
                this.EnableViewElements();
            }
        }

        /// <summary>
        /// Clears the presenter's processing flag, waits one second on the UI thread, then closes
        /// the presenter; the same presenter object is kept for the next session.
        /// </summary>
        private void CleanUp(bool showWarning)
        {
            m_presenter.ContinueProcessing = false;
            //allow cancels to take affect
            System.Threading.Thread.Sleep(1000);
            m_presenter.Close();
            ConnectButton.Text = "&Connect";
            toolStripStatusLabel1.Text = "Ready";
            if (showWarning)
            {
                MessageBox.Show("Be Sure to Reset the Radio", "NOTE:", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// May be called from a worker thread; Invoke marshals the call synchronously, so the
        /// method re-enters on the UI thread and takes the else branch.
        /// </summary>
        public void UpdateCurrentTaskProgress(int currentValue)
        {
            if (CurrentTaskprogressBar.InvokeRequired)
            {
                ProgressUpdater progress = new ProgressUpdater(UpdateCurrentTaskProgress);
                this.Invoke(progress, new object[] { currentValue });
            }
            else
            {
                // The value must lie between the bar's Minimum and Maximum (0 and 100 unless
                // changed), otherwise ProgressBar throws ArgumentOutOfRangeException.
                CurrentTaskprogressBar.Value = currentValue;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // ConfigMenu and CreatePresenter are skipped because the command set may not exist.
            if (m_initFail)
            {
                Application.Exit();
                return;
            }

            this.ConfigMenu();
            this.CreatePresenter();
        }

        private void CreatePresenter()
        {
            // Each presenter gets a new model and logger plus the current radio type; the auto IP
            // choice and log folder are copied afterwards.
            m_presenter = new XtractorPresenter(this, new XtractorModel(), m_selectedRadioType, new Logger());
            m_presenter.AutoIpSelect = autoIPSelectionToolStripMenuItem.Checked;
            m_presenter.LogFilePath = m_browseButtonFilePath;
        }

        private void ConfigMenu()
        {
            // Names are matched after ToLower, so "ForceCapture" and "forcecapture" both count;
            // unknown names are ignored.
            foreach (string menuItem in m_commandSet.MenuItems)
            {
                switch (menuItem.ToLower())
                {
                    case "armcapture":
                        this.armResetCaptureToolStripMenuItem.Visible = true;
                        break;

                    case "disarmcapture":
                        this.disarmResetCaptureToolStripMenuItem.Visible = true;
                        break;

                    // The top-level force capture item becomes visible but stays disabled until
                    // EnableConnectedConfig or EnableStartedConfig turns it on.
                    case "forcecapture":
                        this.forceCaptureToolStripMenuItem.Visible = true;
                        this.forceCaptureImmedToolStripMenuItem1.Visible = true;
                        this.forceCaptureImmedToolStripMenuItem1.Enabled = false;
                        break;

                    case "masterclear":
                        this.masterClearToolStripMenuItem.Visible = true;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Public so the presenter can report through the view; InitApp also uses it.
        /// </summary>
        public System.Windows.Forms.DialogResult DisplayMessageBox(string userInfoMessage, string description, MessageBoxButtons buttonType, MessageBoxIcon iconType)
        {
            return MessageBox.Show(userInfoMessage, description, buttonType, iconType);
        }

        /// <summary>
        /// Runs no GUI work at all once Program has flagged a global exception.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //If a global exception has been detected we do not want to do any GUI interations
            if (Program.m_globalExceptionDetected)
            {
                return;
            }

            try
            {
                // A failed save is swallowed so the session cleanup below still runs.
                UpdateConfigFile();
            }
            catch (Exception)
            {
                //Ignore - the settings could not be saved, the cleanup below still runs
            }

            try
            {
                toolStripStatusLabel1.Text = "Performing Cleanup...";
                // While logging, the click goes through startbutton_Click's stop branch, sending
                // the tear-down before CleanUp closes the presenter.
                if (startbutton.Text == "&Stop Log")
                {
                    //initiate the logging stop
                    startbutton.PerformClick();
                    CleanUp(true);
                }
                else if (ConnectButton.Text.Contains("Disconnect"))
                {
                    CleanUp(true);
                }
            }
            catch (Exception)
            {
                //Ignore - service must be stopped or not available
            }
        }

        private void startbutton_Click(object sender, EventArgs e)
        {
            DisableViewElements();

            //set the presenter of the current GUI thread for updating the view
            m_presenter.GuiThreadContext = TaskScheduler.FromCurrentSynchronizationContext();


            // The caption and started controls are set before the presenter calls, so
            // EnableViewElements sees "&Stop Log" if it is called back during setup.
            if (startbutton.Text == "&Start Log")
            {
                startbutton.Text = "&Stop Log";
                EnableStartedConfig();

                // ReadLiveData starts only when the setup reports success; otherwise nothing more
                // is done here.
                if (m_presenter.SendLiveDataSetup(m_commandSet) == true)
                {
                    m_presenter.ReadLiveData();
                }
            }

            //stop a logging session
            else
            {
                // Start stays disabled after tear-down is sent; re-enabling is left to
                // EnableViewElements.
                startbutton.Enabled = false;
                startbutton.Text = "&Start Log";
                m_presenter.SendLiveDataTearDown(m_commandSet);
            }

        }

        /// <summary>
        /// Unlike UpdateCurrentTaskProgress it has no Invoke check, so it must be called on the UI
        /// thread.
        /// </summary>
        public void UpdateStatusLabel(string labelText)
        {
            toolStripStatusLabel1.Text = labelText;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.CancelOperations(true);
        }

        /// <summary>
        /// Captions are reset before CleanUp so the view reads as idle, and EnableInitialElements
        /// then leaves Start disabled from DisableViewElements.
        /// </summary>
        private void CancelOperations(bool showWarning)
        {
            DisableViewElements();
            ConnectButton.Text = "&Connect";
            startbutton.Text = "&Start Log";

            CleanUp(showWarning);
            //reset the GUI
            EnableInitialElements();
        }

        private void forceCaptureImmedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableViewElements();
            m_presenter.SendForceCapture();
        }

        private void dynCommandStripMenuItem1_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem btnSen = sender as ToolStripMenuItem;

            // The item's text is the key it was created with in InitApp, so the lookup finds the
            // matching command string.
            string cmd = m_commandSet.DynamicCommands[btnSen.Text];
            m_presenter.SendMenuCommand(cmd);
        }

        private void radioTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Both items are unchecked and then the sender is checked, making the pair behave as a
            // single choice; "&APX" contains "APX".
            ToolStripMenuItem senderBtn = (ToolStripMenuItem)sender;
            xTSXTLToolStripMenuItem.Checked = false;
            aPXToolStripMenuItem.Checked = false;

            if (senderBtn.Text.Contains("APX"))
            {
                aPXToolStripMenuItem.Checked = true;
                // The platform is set before the auto IP item changes, so its CheckStateChanged
                // handler applies the rule for the new platform.
                m_selectedRadioType = RadioPlatform.APX;
                AutoStartCheckBox1.Enabled = true;
                routeDeleteCheckBox1.Enabled = true;
                IPselectToolStripMenuItem1.Enabled = true;
                autoIPSelectionToolStripMenuItem.Checked = true;
            }
            else
            {
                xTSXTLToolStripMenuItem.Checked = true;
                m_selectedRadioType = RadioPlatform.XTS_XTL;
                AutoStartCheckBox1.Enabled = false;
                AutoStartCheckBox1.Checked = false;
                routeDeleteCheckBox1.Enabled = false;
                routeDeleteCheckBox1.Checked = false;
                IPselectToolStripMenuItem1.Enabled = false;
                // Clearing the auto IP item fires its handler, which disables the IP box, auto
                // detect and route delete for XTS/XTL.
                autoIPSelectionToolStripMenuItem.Checked = false;
                ipAddressGroupBox.Enabled = false;

            }

            // The presenter is rebuilt because the radio type is fixed when it is constructed.
            // Settings pushed to the old presenter are not carried over, apart from AutoIpSelect and
            // the log folder.
            this.CreatePresenter();
        }

        /// <summary>
        /// Remove followed by Add replaces a setting or creates it; Save with Modified writes only
        /// changed settings.
        /// </summary>
        private void UpdateConfigFile()
        {
            // Get the configuration of the application
            Configuration configuration = GetAppConfiguration();
            //Set the setting to the user selection for quick launch next time
            configuration.AppSettings.Settings.Remove("ApxPlatformSelected");
            // Stored as "True" or "False" with the invariant culture so LoadConfigFile's
            // Boolean.Parse reads it back.
            configuration.AppSettings.Settings.Add("ApxPlatformSelected",
                                                    aPXToolStripMenuItem.Checked.ToString(CultureInfo.InvariantCulture));
            //Store the value from the IP selection text box for using on next launch
            configuration.AppSettings.Settings.Remove("IpAddress");
            configuration.AppSettings.Settings.Add("IpAddress", IpAddressTextBox.Text);
            // Save the application configuration
            configuration.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Only a stored "False" switches to XTS/XTL; a missing key keeps the APX defaults, and a
        /// value that is not a boolean makes Boolean.Parse throw a FormatException out of the
        /// constructor.
        /// </summary>
        private void LoadConfigFile()
        {
            // Get the application configuration file.
            Configuration configuration = GetAppConfiguration();

            if (configuration.AppSettings.Settings["ApxPlatformSelected"] != null
                && Boolean.Parse(configuration.AppSettings.Settings["ApxPlatformSelected"].Value) == false)
            {
                aPXToolStripMenuItem.Checked = false;
                xTSXTLToolStripMenuItem.Checked = true;
                m_selectedRadioType = RadioPlatform.XTS_XTL;
                AutoStartCheckBox1.Enabled = false;
                routeDeleteCheckBox1.Enabled = false;
                IPselectToolStripMenuItem1.Enabled = false;
                // This fires the auto IP CheckStateChanged handler, but m_presenter is still null,
                // so only the controls are updated.
                autoIPSelectionToolStripMenuItem.Checked = false;
            }

            if (configuration.AppSettings.Settings["IpAddress"] != null)
                {
                    // Restored without a format check; ConnectButton_Click checks it.
                    IpAddressTextBox.Text = configuration.AppSettings.Settings["IpAddress"].Value;
                }
        }

        /// <summary>
        /// Finds the last ".exe" in the lowercased path, whose length matches the original, then
        /// swaps it on the original text: "C:\Tools\App.EXE" gives "C:\Tools\App.config". A path
        /// with no ".exe" gives -1 and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private Configuration GetAppConfiguration()
        {
            string p = Application.ExecutablePath.ToLower();
            int position = p.LastIndexOf(".exe");
            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
            configFile.ExeConfigFilename = Application.ExecutablePath.Substring(0, position) + ".config";

            return ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);

        }

        /// <summary>
        /// Checking starts auto mode; unchecking stops it and returns to idle.
        /// EnableInitialElements detaches this handler before clearing the box, so only the user's
        /// own changes reach here.
        /// </summary>
        private void AutoStartCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (AutoStartCheckBox1.Checked)
            {
                this.UpdateStatusLabel("Auto Mode Enabled");

                DisableViewElements();

                //set the presenter of the current GUI thread for updating the view
                m_presenter.GuiThreadContext = TaskScheduler.FromCurrentSynchronizationContext();
                //update the presenter on the delete route table requirements
                m_presenter.AutoRouteDeleteEnabled = routeDeleteCheckBox1.Checked;
                // The route delete choice is pushed first so the presenter has it when auto start
                // begins.
                m_presenter.EnableAutoStart(m_commandSet);

                //need to allow the presenter thread to complete to successfully handle the close
                System.Threading.Thread.Sleep(5000);

                // Only the checkbox comes back on, so unchecking it is the way out of auto mode.
                AutoStartCheckBox1.Enabled = true;
                m_presenter.AutoDetectEnabled = true;
            }
            else
            {
                try
                {
                    //system is busy
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    this.UpdateStatusLabel("Stopping Auto Mode - Please wait");

                    //give time for any cleanup threads to run serves no function
                    //other then to allow whatever is going to happen to occur
                    //this gives a smooth experience when dealing with the closeupdate threads
                    System.Threading.Thread.Sleep(8000);

                    //this will cause the background thread to stop
                    m_presenter.ContinueProcessing = false;
                    // Route delete is turned off both in the presenter and on the checkbox before
                    // auto detect is closed.
                    m_presenter.AutoDetectEnabled = false;
                    m_presenter.AutoRouteDeleteEnabled = false;
                    routeDeleteCheckBox1.Checked = false;
                    m_presenter.CloseAutoDetect();


                    //allow cancels to take affect
                    System.Threading.Thread.Sleep(1000);
                    ConnectButton.Text = "&Connect";
                    EnableInitialElements();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }


                // Shown after the cursor is restored in the finally block.
                MessageBox.Show("Be Sure to Reset the Radio", "NOTE:", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }

        private void autoIPSelectionToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {

            // The item's check also changes from code during construction, before any presenter
            // exists.
            if (m_presenter != null)
            {
                m_presenter.AutoIpSelect = autoIPSelectionToolStripMenuItem.Checked;
            }

            // The IP box is usable only for manual selection on APX, while auto detect and route
            // delete are usable only with auto selection.
            ipAddressGroupBox.Enabled = !autoIPSelectionToolStripMenuItem.Checked 
                                          && m_selectedRadioType == RadioPlatform.APX;
            AutoStartCheckBox1.Enabled = autoIPSelectionToolStripMenuItem.Checked;
            routeDeleteCheckBox1.Enabled = autoIPSelectionToolStripMenuItem.Checked;

        }

        private void IpAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            // Clears the invalid format mark as soon as the user edits the address.
            errorProvider1.Clear();
        }
    }
}
