/*
 * Checks connecting and the initial log read, both through the form and with a RecordingView. It
 * also checks how connection failures are reported and how the parser takes the serial number and
 * model type from radio output. The connect tests run a RadioServer on loopback and wait for the
 * read to end. They then compare the commands the server received and decrypt the log files
 * written to a fresh folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RadioStandIn;
using Xunit;
using static APX_Radio_Xtractor.Tests.RadioHelper;
using static APX_Radio_Xtractor.Tests.UiHelper;

namespace APX_Radio_Xtractor.Tests
{
    public class ReadLogsTests
    {
        [Fact]
        public void ConnectReadsLogsAndDisconnectLeavesTheDebugger()
        {
            // resetCaptured makes the server report capture RAM, so reset data is dumped as well.
            RadioServer radio = StartRadio(resetCaptured: true);
            string folder = NewFolder();
            try
            {
                using (Form1 form = OpenForm())
                {
                    form.m_presenter.LogFilePath = folder;
                    // Manual address entry is needed to point the form at loopback.
                    Field<ToolStripMenuItem>(form, "autoIPSelectionToolStripMenuItem").PerformClick();
                    Field<TextBox>(form, "IpAddressTextBox").Text = "127.0.0.1";
                    Button connect = Field<Button>(form, "ConnectButton");
                    Button start = Field<Button>(form, "startbutton");
                    connect.PerformClick();
                    WaitUntil(() => start.Enabled, 60);

                    Assert.Equal("&Disconnect", connect.Text);
                    Assert.True(connect.Enabled && Field<Button>(form, "cancelButton").Enabled);
                    Assert.Equal("Initial Setup Complete", Field<StatusStrip>(form, "statusStrip1").Items[0].Text);
                    // The commands arrive in this order: enter, version and dump, then status,
                    // stats and the reset dump.
                    Assert.Equal(new[] { "radiodebugger", "VER", "ERR:DUMP", "err:rcstatus", "err:stats", "err:rcdump" }, radio.Received);

                    string generalFile = Directory.GetFiles(folder, Serial + "_General_*.encgz").Single();
                    // The timestamp in the general log's name also names the reset data file and
                    // opens the general log.
                    string timestamp = Path.GetFileNameWithoutExtension(generalFile).Substring((Serial + "_General_").Length);
                    string general = ReadLog(generalFile);
                    Assert.StartsWith(timestamp + "\r\n", general);
                    Assert.Contains("APX Radio Xtractor  1.0.0.0", general);
                    Assert.Contains("Command File Description: APX Radio Xtractor standard command set", general);
                    Assert.Contains("Welcome to host", general);
                    Assert.Contains("Sending Radio debugger Command VER\r\n", general);
                    Assert.Contains(" Serial Num: " + Serial, general);
                    Assert.Contains("Sending Radio debugger Command err:stats\r\nerr:stats OK", general);
                    // Reset data goes to its own file, named by the serial and the same timestamp.
                    Assert.Contains("Reset data", ReadLog(Directory.GetFiles(folder, Serial + "_" + timestamp + "_Rdata.encgz").Single()));

                    // The NOTE box is answered before Disconnect is clicked because it appears
                    // during the click.
                    string[] shown = AnswerMessageBox("NOTE:", "OK");
                    connect.PerformClick();
                    Assert.Equal("Be Sure to Reset the Radio", shown[0]);
                    // Disconnect leaves the debugger, closes the link and puts the buttons back in
                    // their connect state.
                    Assert.Equal("EXIT_DEBUG", radio.Received.Last());
                    Assert.False(((XtractorModel)form.m_presenter.m_model).DataConnection.IsOpen);
                    Assert.Equal("&Connect", connect.Text);
                    Assert.True(connect.Enabled);
                    Assert.False(start.Enabled);
                }
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void ResetDataIsReadOnlyWhenCaptureRamIsReported()
        {
            RadioServer radio = StartRadio(resetCaptured: false);
            string folder = NewFolder();
            try
            {
                RecordingView view = new RecordingView();
                // With no capture RAM reported, err:rcdump is not sent and no reset data file
                // exists.
                Connect(view, folder, ShippedCommands(withGeneralCommands: false));
                Assert.Equal("Initial Setup Complete", view.Statuses.Last());
                // Progress reaches 100 at the end of a successful read.
                Assert.Equal(100, view.Progress);
                Assert.Single(Directory.GetFiles(folder, Serial + "_General_*.encgz"));
                Assert.Empty(Directory.GetFiles(folder, "*_Rdata.encgz"));
                Assert.DoesNotContain("err:rcdump", radio.Received);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void FailedConnectionsAreReportedAndResetTheView()
        {
            RecordingView view = new RecordingView();
            // No server is running yet, so this connect fails outright.
            Connect(view, NewFolder(), ShippedCommands(withGeneralCommands: false));
            Assert.StartsWith("Radio Operation Failed: ", view.Messages.Single());
            Assert.Equal(1, view.Resets);

            // A banner without the expected welcome text makes debugger entry fail after the first
            // command.
            RadioServer radio = StartRadio(banner: "Login:");
            try
            {
                view = new RecordingView();
                Connect(view, NewFolder(), ShippedCommands(withGeneralCommands: false));
                Assert.Equal("Radio Operation Failed: Error Entering Radio Debugger", view.Messages.Single());
                Assert.Equal(1, view.Resets);
                Assert.Equal(new[] { "radiodebugger" }, radio.Received);

                // The model drops the link it could not enter, so the next command enters again.
                XtractorModel model = new XtractorModel { DataConnection = new TcpIPConnection("127.0.0.1", 23), ReadWaitTimer = 100,
                                                          DebugEnterString = "radiodebugger\r\n", DebugEnterResponse = "welcome to host" };
                Assert.Throws<XtractorException>(() => model.ArmReset());
                Assert.Throws<XtractorException>(() => model.ArmReset());
                // One entry comes from the connect above and one from each ArmReset call.
                Assert.Equal(new[] { "radiodebugger", "radiodebugger", "radiodebugger" }, radio.Received);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void SerialNumberIsTheLastWordOfItsLine()
        {
            XtractorOutputParser parser = new XtractorOutputParser();
            // The serial number needs a line before it and a CRLF after it; anything else gives an
            // empty string.
            Assert.Equal("123ABC4567", parser.GetSerialNumber("VER\r\n Serial Num: 123ABC4567\r\n"));
            Assert.Equal("", parser.GetSerialNumber("Serial Num: 123ABC4567\r\n"));
            Assert.Equal("", parser.GetSerialNumber("VER\r\n Serial Num: 123ABC4567"));
            Assert.Equal("", parser.GetSerialNumber("no serial here\r\n"));
        }

        [Fact]
        public void ModelTypeComesFromTheFirstLetterOfTheModelNumber()
        {
            XtractorOutputParser parser = new XtractorOutputParser();
            // The first letter of the model number picks the type; the line needs its leading
            // space and its CRLF, or the type is Unknown.
            Assert.Equal(ModelType.Mobile, parser.GetPlatformType(" Model Number: M25URS9PW1AN\r\n"));
            Assert.Equal(ModelType.Portable, parser.GetPlatformType(" Model Number: H98UCF9PW6AN\r\n"));
            Assert.Equal(ModelType.Consolette, parser.GetPlatformType(" Model Number: L30URS9PW1AN\r\n"));
            Assert.Equal(ModelType.TXM2000, parser.GetPlatformType(" Model Number: T7363A\r\n"));
            Assert.Equal(ModelType.Unknown, parser.GetPlatformType(" Model Number: Q1\r\n"));
            Assert.Equal(ModelType.Unknown, parser.GetPlatformType("Model Number: M25URS9PW1AN\r\n"));
            Assert.Equal(ModelType.Unknown, parser.GetPlatformType(" Model Number: M25URS9PW1AN"));
        }
    }
}
