/*
 * Drives the main form through its menus, buttons and dialogs, and checks what it shows, what it
 * saves and what its presenter sends. Each test opens a form with the UI helpers and reads private
 * controls by their field names. A dialog is answered by registering the reply before the action
 * that shows it. The current folder, the settings file and the static error flag are shared by the
 * whole test process, so the tests that change them put them back in a finally block. Tests that
 * need a radio start a RadioServer on loopback and stop it at the end.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PritatroSolutions.SubscriberTools.Library;
using RadioStandIn;
using Xunit;
using static APX_Radio_Xtractor.Tests.UiHelper;

namespace APX_Radio_Xtractor.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartShowsTitleConfigurationItemsAndCommandsFromTheCommandFile()
        {
            using (Form1 form = OpenForm())
            {
                // The title puts two spaces between the name and the version.
                Assert.Equal("APX Radio Xtractor  1.0.0.0", form.Text);
                ToolStripMenuItem config = Field<ToolStripMenuItem>(form, "radioConfigurationToolStripMenuItem");
                // Only items with Available set are compared, so hidden configuration items in the
                // drop-down are left out.
                Assert.Equal(new[] { "Master Clear", "Arm Reset Capture", "Disarm Reset Capture", "Force Capture" },
                             config.DropDownItems.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text));
                ToolStripMenuItem commands = Field<ToolStripMenuItem>(form, "dynCmdToolStripMenuItem1");
                // These items come from the dynamic commands of the shipped command file, so this
                // list follows that file.
                Assert.Equal(new[] { "Mark Log", "Stream Status" }, commands.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.NotNull(form.m_presenter);
            }
        }

        [Fact]
        public void DecliningTheWarningClosesTheProgram()
        {
            // Declining leaves a form that is closing or closed, so it is not wrapped in using.
            Form1 form = OpenForm(acceptWarning: false);
            // Lets the pending close run before the form's state is checked.
            Application.DoEvents();
            Assert.True(form.IsDisposed || !form.Visible);
            // A null presenter shows that start stopped before any presenter was built.
            Assert.Null(form.m_presenter);
        }

        [Fact]
        public void MissingCommandFileShowsErrorAndCloses()
        {
            // With an empty new folder as the current directory, the command file, which is looked
            // up by a relative name, cannot be found.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string startFolder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                // The answer is registered before the form opens because the error box appears
                // during start; shown[0] holds its text afterwards.
                string[] shown = AnswerMessageBox("Error", "OK");
                using (Form1 form = OpenForm())
                {
                    Assert.StartsWith("Error loading the command file", shown[0]);
                    Assert.Contains("Command file could not be found", shown[0]);
                    Assert.Null(form.m_presenter);
                }
            }
            finally
            {
                // The current directory is process-wide, so it is restored even when an assertion
                // fails, or later tests would not find the command file.
                Environment.CurrentDirectory = startFolder;
            }
        }

        [Fact]
        public void CommandFileLoadsFromAWriteProtectedFolder()
        {
            string folder = RadioHelper.NewFolder();
            File.Copy("Xtractor_commandFile.encgz", Path.Combine(folder, "Xtractor_commandFile.encgz"));
            // The folder is write-protected while the handler reads, so the read must not need
            // write access to the file's folder.
            using (new WriteProtectedFolder(folder))
            {
                CommandSet commands = new CommandListHandler().GetCommandSet(Path.Combine(folder, "Xtractor_commandFile.encgz"));
                Assert.Equal(new[] { "log:stream on" }, commands.StartCommands);
            }
        }

        [Fact]
        public void AboutShowsTheApplicationInformation()
        {
            using (Form1 form = OpenForm())
            {
                string[] labels = null;
                // The handler is set before the click, since the click returns only after Press
                // has closed the modal About box.
                WhenShown("About", about =>
                {
                    labels = about.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                    Press(about, "&OK");
                });
                Field<ToolStripMenuItem>(form, "aboutToolStripMenuItem").PerformClick();
                Assert.Contains("APX Radio Xtractor", labels);
                Assert.Contains("Version 1.0.0.0", labels);
                Assert.Contains("Pritatro Solutions", labels);
                Assert.Contains(labels, l => l.StartsWith("Copyright"));
                Assert.Contains(labels, l => l.StartsWith("For information/support"));
            }
        }

        [Fact]
        public void BrowseSetsTheLogFolder()
        {
            using (Form1 form = OpenForm())
            {
                // The trailing separator is trimmed so the chosen path and the expected text box
                // value match exactly.
                string folder = Path.GetTempPath().TrimEnd('/');
                WhenShown("Browse For Folder", dialog =>
                {
                    // The path is set on the form's own dialog component while it is open, and OK
                    // then hands it back to the form.
                    Field<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = folder;
                    Press(dialog, "OK");
                });
                Field<Button>(form, "BrowseButton").PerformClick();
                Assert.Equal(folder, Field<TextBox>(form, "LogFolderTextBox").Text);
                Assert.Equal(folder, form.m_presenter.LogFilePath);

                // The folder outlives the presenter rebuilt for another radio type.
                Field<ToolStripMenuItem>(form, "xTSXTLToolStripMenuItem").PerformClick();
                Assert.Equal(folder, form.m_presenter.LogFilePath);
            }
        }

        [Fact]
        public void RadioTypeSwitchesControlsAndRebuildsThePresenter()
        {
            using (Form1 form = OpenForm())
            {
                XtractorPresenter apxPresenter = form.m_presenter;
                // Picking the other radio type replaces the presenter; the old reference is kept
                // to prove that a new one exists.
                Field<ToolStripMenuItem>(form, "xTSXTLToolStripMenuItem").PerformClick();
                Assert.NotSame(apxPresenter, form.m_presenter);
                Assert.Equal(RadioPlatform.XTS_XTL, Field<RadioPlatform>(form.m_presenter, "m_radioPlatform"));
                // On that type the address group, auto start and the IP selection menu are all
                // turned off.
                Assert.False(Field<GroupBox>(form, "ipAddressGroupBox").Enabled);
                Assert.False(Field<CheckBox>(form, "AutoStartCheckBox1").Enabled);
                Assert.False(Field<ToolStripMenuItem>(form, "IPselectToolStripMenuItem1").Enabled);

                // Switching back restores automatic IP selection and auto start.
                Field<ToolStripMenuItem>(form, "aPXToolStripMenuItem").PerformClick();
                Assert.Equal(RadioPlatform.APX, Field<RadioPlatform>(form.m_presenter, "m_radioPlatform"));
                Assert.True(form.m_presenter.AutoIpSelect);
                Assert.True(Field<CheckBox>(form, "AutoStartCheckBox1").Enabled);
            }
        }

        [Fact]
        public void ManualAddressIsCheckedBeforeConnecting()
        {
            using (Form1 form = OpenForm())
            {
                // Turning automatic selection off enables manual address entry and disables auto
                // start.
                Field<ToolStripMenuItem>(form, "autoIPSelectionToolStripMenuItem").PerformClick();
                Assert.False(form.m_presenter.AutoIpSelect);
                Assert.True(Field<GroupBox>(form, "ipAddressGroupBox").Enabled);
                Assert.False(Field<CheckBox>(form, "AutoStartCheckBox1").Enabled);

                TextBox address = Field<TextBox>(form, "IpAddressTextBox");
                // An address with only three octets fails the address check.
                address.Text = "127.0.0";
                Button connect = Field<Button>(form, "ConnectButton");
                connect.PerformClick();
                Assert.Equal("IP Address not in a valid format", Field<ErrorProvider>(form, "errorProvider1").GetError(address));
                Assert.Equal("&Connect", connect.Text);
                // No data connection is created when the check fails, and the button keeps its
                // Connect label.
                Assert.Null(((XtractorModel)form.m_presenter.m_model).DataConnection);
            }
        }

        [Fact]
        public void CloseSavesSettingsThatTheNextStartReads()
        {
            // The finally removes the saved settings so that other tests start from defaults.
            try
            {
                Form1 form = OpenForm();
                Field<ToolStripMenuItem>(form, "xTSXTLToolStripMenuItem").PerformClick();
                Field<TextBox>(form, "IpAddressTextBox").Text = "127.0.0.1";
                // Closing writes the settings file; the form is not wrapped in using because Close
                // ends it.
                form.Close();

                // The saved values are read straight from ConfigFile before a second form is
                // opened with them.
                var settings = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = ConfigFile }, ConfigurationUserLevel.None).AppSettings.Settings;
                // The platform flag is stored as the text False when the other radio type was
                // chosen.
                Assert.Equal("False", settings["ApxPlatformSelected"].Value);
                Assert.Equal("127.0.0.1", settings["IpAddress"].Value);

                // With keepSettings, the second start reads the file written above, as the asserts
                // below check.
                using (Form1 next = OpenForm(keepSettings: true))
                {
                    Assert.Equal("127.0.0.1", Field<TextBox>(next, "IpAddressTextBox").Text);
                    Assert.True(Field<ToolStripMenuItem>(next, "xTSXTLToolStripMenuItem").Checked);
                    Assert.Equal(RadioPlatform.XTS_XTL, Field<RadioPlatform>(next.m_presenter, "m_radioPlatform"));
                }
            }
            finally
            {
                File.Delete(ConfigFile);
            }
        }

        [Fact]
        public void CloseWhileConnectedEndsTheSessionThoughTheSettingsCannotBeSaved()
        {
            RadioServer radio = RadioHelper.StartRadio();
            try
            {
                Form1 form = OpenForm();
                // A fresh log folder keeps this connect's logs apart from those of other tests.
                form.m_presenter.LogFilePath = RadioHelper.NewFolder();
                Field<ToolStripMenuItem>(form, "autoIPSelectionToolStripMenuItem").PerformClick();
                Field<TextBox>(form, "IpAddressTextBox").Text = "127.0.0.1";
                Button start = Field<Button>(form, "startbutton");
                Field<Button>(form, "ConnectButton").PerformClick();
                // The start button is enabled only once the initial read has finished, so it marks
                // the end of connecting.
                RadioHelper.WaitUntil(() => start.Enabled, 60);

                // Write-protecting the settings folder makes the save on close fail, yet the close
                // must still end the radio session.
                using (new WriteProtectedFolder(Path.GetDirectoryName(ConfigFile)))
                {
                    string[] shown = AnswerMessageBox("NOTE:", "OK");
                    form.Close();
                    Assert.Equal("Be Sure to Reset the Radio", shown[0]);
                }
                // The last command received shows that closing left the debugger even though
                // saving failed.
                Assert.Equal("EXIT_DEBUG", radio.Received.Last());
                // No settings file was written.
                Assert.False(File.Exists(ConfigFile));
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void UnexpectedErrorIsShownAndEndsTheProgram()
        {
            string[] shown = AnswerMessageBox("Error", "OK");
            // The private static handler is called through reflection with a null sender and a
            // wrapped exception.
            typeof(Form1).Assembly.GetType("APX_Radio_Xtractor.Program")
                .GetMethod("Application_ThreadException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { null, new System.Threading.ThreadExceptionEventArgs(new InvalidOperationException("boom")) });
            try
            {
                Assert.StartsWith("An unexpected error was encountered and the app must close", shown[0]);
                Assert.EndsWith("boom", shown[0]);
                // The handler sets this static flag, which stays set for the rest of the process.
                Assert.True(Program.m_globalExceptionDetected);
            }
            finally
            {
                // Resetting the flag keeps it from leaking into other tests.
                Program.m_globalExceptionDetected = false;
            }
        }
    }
}
