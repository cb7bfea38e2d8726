/*
 * Holds shared pieces for the tests that talk to a radio. RecordingView collects what the
 * presenter reports, and static helpers start a RadioServer on loopback, load the shipped command
 * file, build and connect a presenter, poll for a condition and decrypt a log file. Connect builds
 * its presenter through NewPresenter and then waits on the view's enable count. The view's
 * counters are therefore how tests learn that background work has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RadioStandIn;
using Xunit;

namespace APX_Radio_Xtractor.Tests
{
    /// <summary>
    /// Records what the presenter shows, in place of Form1.
    /// </summary>
    class RecordingView : IXtractorView
    {
        /// <summary>
        /// The lists are locked because the presenter reports from pool threads while the test
        /// reads them.
        /// </summary>
        private readonly List<string> m_statuses = new List<string>();
        private readonly List<string> m_messages = new List<string>();

        public string IpAddress { get; set; } = "127.0.0.1";
        /// <summary>
        /// Every message box gets this answer, which is Yes unless a test sets another.
        /// </summary>
        public DialogResult Answer { get; set; } = DialogResult.Yes;
        public int Enables;
        public int Resets;
        public int Progress;

        /// <summary>
        /// The getters return copies, so a test can enumerate them while reports keep arriving.
        /// </summary>
        public List<string> Statuses { get { lock (m_statuses) { return new List<string>(m_statuses); } } }
        public List<string> Messages { get { lock (m_messages) { return new List<string>(m_messages); } } }

        /// <summary>
        /// Interlocked keeps the counts right when calls come from several threads.
        /// </summary>
        public void EnableViewElements() { Interlocked.Increment(ref Enables); }
        public void ResetView() { Interlocked.Increment(ref Resets); }
        public void UpdateCurrentTaskProgress(int currentValue) { Progress = currentValue; }
        public void UpdateStatusLabel(string labelText) { lock (m_statuses) { m_statuses.Add(labelText); } }

        public DialogResult DisplayMessageBox(string userInfoMessage, string description, MessageBoxButtons buttonType, MessageBoxIcon iconType)
        {
            lock (m_messages) { m_messages.Add(userInfoMessage); }
            return Answer;
        }
    }

    static class RadioHelper
    {
        public const string Serial = "123ABC4567";

        public static RadioServer StartRadio(string model = "M25URS9PW1AN", bool resetCaptured = false, int dropAfterMs = 0,
                                             string banner = "Welcome to host radio debugger")
        {
            RadioServer radio = new RadioServer(IPAddress.Loopback, model, Serial, resetCaptured, dropAfterMs, banner);
            radio.Start();
            return radio;
        }

        /// <summary>The shipped command file, read as Form1 reads it.</summary>
        public static CommandSet ShippedCommands(bool withGeneralCommands = true)
        {
            CommandSet commands = new CommandListHandler().GetCommandSet("Xtractor_commandFile.encgz");
            if (!withGeneralCommands)
            {
                // Clearing the common commands leaves the set without its general commands.
                commands.CommonCommands.Clear();
            }
            return commands;
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        public static XtractorPresenter NewPresenter(RecordingView view, string folder, XtractorModel model = null)
        {
            XtractorPresenter presenter = new XtractorPresenter(view, model ?? new XtractorModel(), RadioPlatform.APX, new Logger());
            // The default scheduler runs the presenter's view work on pool threads, so no form or
            // message loop is needed.
            presenter.GuiThreadContext = TaskScheduler.Default;
            presenter.LogFilePath = folder;
            return presenter;
        }

        /// <summary>Connect as the Connect button does, and wait for the read to end.</summary>
        public static XtractorPresenter Connect(RecordingView view, string folder, CommandSet commands, XtractorModel model = null)
        {
            XtractorPresenter presenter = NewPresenter(view, folder, model);
            presenter.ReadLogInformation(commands);
            // Success and failure both end with an enable, as the failed-connection test shows, so
            // this one wait covers both outcomes.
            WaitUntil(() => view.Enables > 0, 60);
            return presenter;
        }

        public static void WaitUntil(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // Polls every 50 ms and pumps the message loop so that work posted to a form can run
            // in the meantime.
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // Checking again after the loop lets a condition that became true at the deadline
            // pass.
            Assert.True(condition(), "timed out waiting");
        }

        /// <summary>Decrypts a log file with the program's own transform.</summary>
        public static string ReadLog(string logFile)
        {
            // The streams undo the log's layers in reverse order: decrypt first, then decompress,
            // then read the text.
            using (FileCryptoTransformFactory transformFactory = new FileCryptoTransformFactory())
            using (ICryptoTransform decryptor = transformFactory.GetDecryptorTransform())
            using (FileStream fs = new FileStream(logFile, FileMode.Open))
            using (CryptoStream cryptStream = new CryptoStream(fs, decryptor, CryptoStreamMode.Read))
            using (GZipStream zipStream = new GZipStream(cryptStream, CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zipStream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
