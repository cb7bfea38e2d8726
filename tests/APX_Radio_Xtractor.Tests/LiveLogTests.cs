/*
 * Runs the presenter against a RadioServer on loopback. It checks the live stream log, dynamic and
 * configuration commands, master clear for each model type, sleep handling, file rollover and a
 * lost connection. Most tests connect through RadioHelper, send the start commands and begin
 * reading, then send the teardown commands. They wait for the "Live Log Complete" status before
 * checking what the server received and what the decrypted log files hold. The common commands are
 * cleared from the shipped set, so the server sees only the commands a test is about, and the view
 * is a RecordingView whose messages and statuses are checked as lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RadioStandIn;
using Xunit;
using static APX_Radio_Xtractor.Tests.RadioHelper;

namespace APX_Radio_Xtractor.Tests
{
    public class LiveLogTests
    {
        /// <summary>Connects, sends the start commands and streams, as Start Log does.</summary>
        private static XtractorPresenter StartLog(RecordingView view, string folder, CommandSet commands, XtractorModel model = null)
        {
            XtractorPresenter presenter = Connect(view, folder, commands, model);
            Assert.True(presenter.SendLiveDataSetup(commands));
            presenter.ReadLiveData();
            return presenter;
        }

        [Fact]
        public void LiveLogStreamsIntoAFileUntilStopped()
        {
            RadioServer radio = StartRadio();
            string folder = NewFolder();
            try
            {
                RecordingView view = new RecordingView();
                CommandSet commands = ShippedCommands(withGeneralCommands: false);
                XtractorPresenter presenter = StartLog(view, folder, commands);
                // The pause lets some stream lines arrive before the status is checked and the
                // teardown is sent.
                Thread.Sleep(1500);
                Assert.Contains("Live Logging Running", view.Statuses);

                presenter.SendLiveDataTearDown(commands);
                // The status shows that the stream has ended and the log file can be read.
                WaitUntil(() => view.Statuses.Contains("Live Log Complete"), 20);
                // Skip(3) drops the commands sent while connecting, leaving only those the live
                // log sent.
                Assert.Equal(new[] { RadioServer.StartStreamCommand, RadioServer.StopStreamCommand }, radio.Received.Skip(3));
                // Single also requires exactly one stream file in the folder.
                string stream = ReadLog(Directory.GetFiles(folder, Serial + "_StreamLog_*.encgz").Single());
                Assert.Contains("APX Radio Xtractor  1.0.0.0", stream);
                Assert.Contains("Command File Description: APX Radio Xtractor standard command set", stream);
                // Stream lines are written with CRLF endings.
                Assert.Contains("stream line 3\r\n", stream);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void DynamicCommandIsSentWhileLogging()
        {
            RadioServer radio = StartRadio();
            try
            {
                RecordingView view = new RecordingView();
                CommandSet commands = ShippedCommands(withGeneralCommands: false);
                XtractorPresenter presenter = StartLog(view, NewFolder(), commands);
                // The dynamic command is looked up by its menu text and sent between the start and
                // the stop of the stream.
                presenter.SendMenuCommand(commands.DynamicCommands["Mark Log"]);
                presenter.SendLiveDataTearDown(commands);
                WaitUntil(() => view.Statuses.Contains("Live Log Complete"), 20);
                Assert.Equal(new[] { RadioServer.StartStreamCommand, "log:mark", RadioServer.StopStreamCommand }, radio.Received.Skip(3));
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void ForceCaptureSendsCaptureAndResetsTheView()
        {
            RadioServer radio = StartRadio();
            try
            {
                RecordingView view = new RecordingView();
                // Only Connect is used here; no stream is started.
                XtractorPresenter presenter = Connect(view, NewFolder(), ShippedCommands(withGeneralCommands: false));
                presenter.SendForceCapture();
                // Force capture sends one command, then the view is reset and the data connection
                // is closed.
                Assert.Equal("err:capture", radio.Received.Last());
                Assert.Equal(1, view.Resets);
                Assert.False(((XtractorModel)presenter.m_model).DataConnection.IsOpen);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void ForceCaptureAfterAStoppedLiveLogIsStillSent()
        {
            RadioServer radio = StartRadio();
            try
            {
                RecordingView view = new RecordingView();
                CommandSet commands = ShippedCommands(withGeneralCommands: false);
                XtractorPresenter presenter = StartLog(view, NewFolder(), commands);
                presenter.SendLiveDataTearDown(commands);
                WaitUntil(() => view.Statuses.Contains("Live Log Complete"), 20);
                // A finished live log must not keep force capture from being sent.
                presenter.SendForceCapture();
                Assert.Equal("err:capture", radio.Received.Last());
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void RadioConfigurationItemsSendTheirCommands()
        {
            // This model number parses as Mobile in the parser test, and the model type decides
            // the master clear steps.
            RadioServer radio = StartRadio(model: "M25URS9PW1AN");
            try
            {
                RecordingView view = new RecordingView();
                XtractorPresenter presenter = NewPresenter(view, NewFolder());
                // Each item enters the debugger again, as the expected list shows, with one
                // radiodebugger per item.
                presenter.UpdateRadioConfig("Master Clear");
                presenter.UpdateRadioConfig("Arm Reset Capture");
                presenter.UpdateRadioConfig("Disarm Reset Capture");
                presenter.UpdateRadioConfig("Force Capture");

                // Master clear reads VER to learn the model type and leaves with EXIT_DEBUG; each
                // reset capture item sends a single command after entering.
                Assert.Equal(new[] { "radiodebugger", "VER", "err:clear", "MCH:init", "MCH:1:err:clear", "EXIT_DEBUG",
                                     "radiodebugger", "err:rcarm", "radiodebugger", "err:rcdisarm", "radiodebugger", "err:capture" },
                             radio.Received);
                // The first message is the master clear confirmation, which the view answers Yes
                // by default.
                Assert.StartsWith("Proceeding with this command will clear all the", view.Messages[0]);
                Assert.Equal(new[] { "Arming Reset Capture, Radio Will Reset on Completion",
                                     "Dis-Arming Reset Capture, Radio Will Reset on Completion",
                                     "Forcing Reset Capture, Radio Will Reset on Completion" }, view.Messages.Skip(1));
                // One enable per configuration item, so four items give 4.
                Assert.Equal(4, view.Enables);
                Assert.Equal("Ready", view.Statuses.Last());
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void MasterClearFollowsTheModelType()
        {
            // Consolette adds the MCH:4 clear, portable sends no MCH commands, and answering No
            // sends nothing at all.
            string[] consoletteClear = MasterClear("L30URS9PW1AN", DialogResult.Yes).Received.ToArray();
            Assert.Equal(new[] { "radiodebugger", "VER", "err:clear", "MCH:init", "MCH:1:err:clear", "MCH:4:err:clear", "EXIT_DEBUG" }, consoletteClear);

            string[] portableClear = MasterClear("H98UCF9PW6AN", DialogResult.Yes).Received.ToArray();
            Assert.Equal(new[] { "radiodebugger", "VER", "err:clear", "EXIT_DEBUG" }, portableClear);

            Assert.Empty(MasterClear("M25URS9PW1AN", DialogResult.No).Received);

            RecordingView unknownView = new RecordingView();
            // An unknown model stops after err:clear, with no EXIT_DEBUG, and reports the failure.
            string[] unknownClear = MasterClear("Q1", DialogResult.Yes, unknownView).Received.ToArray();
            Assert.Equal(new[] { "radiodebugger", "VER", "err:clear" }, unknownClear);
            Assert.Equal("Radio Operation Failed: Unable to read model number", unknownView.Messages.Last());
        }

        /// <summary>
        /// Runs one master clear against a fresh server with the given model and answer, and
        /// returns the stopped server so the caller can read what it received.
        /// </summary>
        private static RadioServer MasterClear(string model, DialogResult answer, RecordingView view = null)
        {
            RadioServer radio = StartRadio(model: model);
            try
            {
                view = view ?? new RecordingView();
                view.Answer = answer;
                NewPresenter(view, NewFolder()).UpdateRadioConfig("Master Clear");
                // The pause lets the last commands reach the server before it is stopped.
                Thread.Sleep(200);
                return radio;
            }
            finally
            {
                // This runs before the caller uses the returned server, so Received is read only
                // after Stop.
                radio.Stop();
            }
        }

        [Fact]
        public void SleepCommandsWaitInsteadOfBeingSent()
        {
            // No server is used: the connection records its writes and always reports itself open.
            RecordingConnection connection = new RecordingConnection();
            XtractorModel model = new XtractorModel { DataConnection = connection };
            Stopwatch watch = Stopwatch.StartNew();
            // The "Sleep:400" entry shows that the prefix's case does not matter; none of the
            // sleep entries is written to the connection.
            model.SendCommands(new List<string> { "err:stats", "Sleep:400", "sleep", "sleep:soon", "err:rcstatus" });
            // Each written command has CRLF appended.
            Assert.Equal(new[] { "err:stats\r\n", "err:rcstatus\r\n" }, connection.Writes);
            // The 900 ms floor is above the 400 ms that is asked for, so the bare "sleep" and
            // "sleep:soon" entries are expected to wait as well; 1500 ms caps the total.
            Assert.InRange(watch.ElapsedMilliseconds, 900, 1500);
        }

        [Fact]
        public void StreamPastMaxFileSizeRollsOverToANewFile()
        {
            RadioServer radio = StartRadio();
            string folder = NewFolder();
            try
            {
                RecordingView view = new RecordingView();
                CommandSet commands = ShippedCommands(withGeneralCommands: false);
                // A MaxFileSize of 300 is small enough for the stream to pass it within seconds,
                // forcing a rollover.
                XtractorPresenter presenter = StartLog(view, folder, commands, new XtractorModel { MaxFileSize = 300 });
                // Waits for a second stream file before stopping.
                WaitUntil(() => Directory.GetFiles(folder, "*_StreamLog_*").Length >= 2, 20);
                presenter.SendLiveDataTearDown(commands);
                WaitUntil(() => view.Statuses.Contains("Live Log Complete"), 20);

                Assert.Contains("Max log size exceeded, Creating a new log", view.Statuses);
                // The first file by name is expected to end with the rollover marker.
                string first = ReadLog(Directory.GetFiles(folder, Serial + "_StreamLog_*.encgz").OrderBy(f => f).First());
                Assert.EndsWith("MAX FILE LENGTH REACHED", first);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void LostConnectionWhileStreamingIsReported()
        {
            // dropAfterMs makes the server drop the connection in the middle of the stream.
            RadioServer radio = StartRadio(dropAfterMs: 1000);
            string folder = NewFolder();
            try
            {
                RecordingView view = new RecordingView();
                StartLog(view, folder, ShippedCommands(withGeneralCommands: false));
                // A reset of the view shows that the loss has been handled.
                WaitUntil(() => view.Resets > 0, 30);
                // Exactly one message, and it ends in CRLF.
                Assert.Equal("Radio Operation Failed: Connection Lost - Radio may have reset\r\n", view.Messages.Single());
                // Lines received before the drop stay in the log file.
                Assert.Contains("stream line", ReadLog(Directory.GetFiles(folder, Serial + "_StreamLog_*.encgz").Single()));
            }
            finally
            {
                radio.Stop();
            }
        }

        /// <summary>A connection that records what is written to it and never has data.</summary>
        private class RecordingConnection : IConnection
        {
            public List<string> Writes = new List<string>();
            public bool IsOpen { get { return true; } }
            public void Open() { }
            public string Read() { return ""; }
            public void Write(string writeData) { Writes.Add(writeData); }
            public bool IsDataAvailableToRead() { return false; }
            public void Close() { }
        }
    }
}
