/*
 * Builds a Linux network for the radio with the ip tool. A veth pair keeps its APX0 end in the
 * test's namespace and puts its other end in a namespace of its own, where the RadioServer runs
 * under mono. The constructor leaves APX0 down until BringAdapterUp is called, and DropRadio makes
 * the server go. Dispose kills the server and removes the link and the namespace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RadioStandIn;
using Xunit;

namespace APX_Radio_Xtractor.Tests
{
    /// <summary>
    /// The radio's network, made by the test inside the namespace tests/run gives it: the adapter APX0
    /// aliased "Pritatro APX Radio", and the radio stand-in at its gateway in a namespace of its own.
    /// </summary>
    sealed class RadioNetwork : IDisposable
    {
        public const string RadioAddress = "10.77.0.1";
        private const string RadioNamespace = "xtractor-radio";
        private readonly Process m_radio;
        private readonly List<string> m_radioOutput = new List<string>();

        public RadioNetwork()
        {
            // Leftovers from an earlier run are removed first; failure is allowed when there are
            // none.
            Run("ip", "netns del " + RadioNamespace, mayFail: true);
            Run("ip", "link del APX0", mayFail: true);
            Run("ip", "netns add " + RadioNamespace);
            Run("ip", "link add APX0 type veth peer name radio0 netns " + RadioNamespace);
            Run("ip", "link set APX0 alias \"Pritatro APX Radio\"");
            Run("ip", "addr add 10.77.0.2/24 dev APX0");
            Run("ip", "-n " + RadioNamespace + " addr add " + RadioAddress + "/24 dev radio0");
            Run("ip", "-n " + RadioNamespace + " link set radio0 up");

            // The server assembly is run with the radio address as its argument, with its input
            // and output redirected.
            m_radio = Process.Start(new ProcessStartInfo("ip", "netns exec " + RadioNamespace + " mono \"" +
                typeof(RadioServer).Assembly.Location + "\" " + RadioAddress)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            // e.Data is null at the end of the stream, hence the null check in the wait below.
            m_radio.OutputDataReceived += (sender, e) => { lock (m_radioOutput) { m_radioOutput.Add(e.Data); } };
            m_radio.BeginOutputReadLine();
            // Construction waits until the server prints a line containing "listening".
            RadioHelper.WaitUntil(() => RadioOutput.Exists(line => line != null && line.Contains("listening")), 20);
        }

        public List<string> RadioOutput { get { lock (m_radioOutput) { return new List<string>(m_radioOutput); } } }

        /// <summary>The adapter comes up with its default route via the radio.</summary>
        public void BringAdapterUp()
        {
            Run("ip", "link set APX0 up");
            Run("ip", "route add default via " + RadioAddress + " dev APX0");
        }

        /// <summary>The radio goes, as one that resets does.</summary>
        public void DropRadio()
        {
            // A line written to the server's input tells it to go.
            m_radio.StandardInput.WriteLine();
        }

        public static string Run(string file, string arguments, bool mayFail = false)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            }))
            {
                // Both outputs go into the failure message.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(mayFail || process.ExitCode == 0, file + " " + arguments + ": " + output);
                return output;
            }
        }

        public void Dispose()
        {
            m_radio.Kill();
            // mayFail lets Dispose finish when the link or the namespace is already gone.
            Run("ip", "link del APX0", mayFail: true);
            Run("ip", "netns del " + RadioNamespace, mayFail: true);
        }
    }
}
