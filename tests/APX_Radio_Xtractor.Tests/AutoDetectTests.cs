using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using Xunit;
using static APX_Radio_Xtractor.Tests.RadioHelper;

namespace APX_Radio_Xtractor.Tests
{
    public class AutoDetectTests
    {
        [Fact]
        public void AutoIpSelectionReadsTheRadioAtTheApxAdaptersGateway()
        {
            using (RadioNetwork network = new RadioNetwork())
            {
                network.BringAdapterUp();
                string folder = NewFolder();
                // IpAddress is empty, so the read can only reach the radio through the address
                // taken from the adapter.
                RecordingView view = new RecordingView { IpAddress = "" };
                XtractorPresenter presenter = NewPresenter(view, folder);
                presenter.AutoIpSelect = true;
                presenter.ReadLogInformation(ShippedCommands(withGeneralCommands: false));
                // The view being enabled again is taken as the end of the job.
                WaitUntil(() => view.Enables > 0, 60);

                Assert.Empty(view.Messages);
                Assert.Contains("received: VER", network.RadioOutput);
                Assert.Single(Directory.GetFiles(folder, Serial + "_General_*.encgz"));
            }
        }

        [Fact]
        public void AutoIpSelectionWithoutAnApxAdapterIsReported()
        {
            // No RadioNetwork is made here, so no adapter can be found and the job must end in
            // exactly one message.
            RecordingView view = new RecordingView();
            XtractorPresenter presenter = NewPresenter(view, NewFolder());
            presenter.AutoIpSelect = true;
            presenter.ReadLogInformation(ShippedCommands(withGeneralCommands: false));
            WaitUntil(() => view.Enables > 0, 20);
            Assert.Equal("Radio Operation Failed: Ip Address of device not found", view.Messages.Single());
        }

        [Fact]
        public void AutoDetectReadsDeletesTheRouteStreamsAndWaitsForTheNextRadio()
        {
            using (RadioNetwork network = new RadioNetwork())
            {
                string folder = NewFolder();
                RecordingView view = new RecordingView();
                XtractorPresenter presenter = NewPresenter(view, folder);
                presenter.AutoIpSelect = true;
                presenter.AutoRouteDeleteEnabled = true;
                // The status must already read Waiting for Device once auto-detect is on and
                // before any adapter is up.
                presenter.EnableAutoStart(ShippedCommands(withGeneralCommands: false));
                presenter.AutoDetectEnabled = true;
                Assert.Equal("Waiting for Device", view.Statuses.Last());

                network.BringAdapterUp();
                WaitUntil(() => view.Statuses.Contains("Live Logging Running"), 60);
                Assert.Contains("Radio Route Table Entry Deleted", view.Statuses);
                // Empty output means no default route is left on the machine.
                Assert.Equal("", RadioNetwork.Run("ip", "route show default"));
                Assert.Single(Directory.GetFiles(folder, Serial + "_General_*.encgz"));

                network.DropRadio();
                WaitUntil(() => view.Statuses.Last() == "Waiting for Device", 30);
                Assert.Contains("stream line", ReadLog(Directory.GetFiles(folder, Serial + "_StreamLog_*.encgz").Single()));
                Assert.Contains("received: log:stream on", network.RadioOutput);
                Assert.Empty(view.Messages);
                presenter.CloseAutoDetect();
                Assert.Equal("received: log:stream on", network.RadioOutput.Last(line => line != null));
            }
        }

        [Fact]
        public void FailedRouteDeleteReportsRoutesError()
        {
            using (RadioNetwork network = new RadioNetwork())
            {
                RadioNetwork.Run("ip", "link set APX0 up");
                RadioNetwork.Run("ip", "route add 10.78.0.0/24 via " + RadioNetwork.RadioAddress + " dev APX0");
                XtractorPresenter presenter = NewPresenter(new RecordingView(), NewFolder());
                // DeleteRoute is private and called by reflection, which wraps what it throws in
                // TargetInvocationException, so the ArgumentException is checked as the inner
                // exception.
                TargetInvocationException failure = Assert.Throws<TargetInvocationException>(() =>
                    typeof(XtractorPresenter).GetMethod("DeleteRoute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(presenter, null));
                Assert.IsType<System.ArgumentException>(failure.InnerException);
                Assert.Contains("No such process", failure.InnerException.Message);
            }
        }

        [Fact]
        public void OnlyAnIpEnabledPritatroApxAdapterWithAGatewayIsARadio()
        {
            NetworkAdapterMonitor monitor = new NetworkAdapterMonitor((sender, e) => { });
            // Each false case below changes one property of this accepted event: the description,
            // IPEnabled, the caption, then a null gateway list.
            Assert.True(monitor.ValidateMotRadioEvent(AdapterEvent("Pritatro APX Radio", true, "Pritatro APX Radio", new[] { "10.77.0.1" })));
            Assert.False(monitor.ValidateMotRadioEvent(AdapterEvent("eth0", true, "Pritatro APX Radio", new[] { "10.77.0.1" })));
            Assert.False(monitor.ValidateMotRadioEvent(AdapterEvent("Pritatro APX Radio", false, "Pritatro APX Radio", new[] { "10.77.0.1" })));
            Assert.False(monitor.ValidateMotRadioEvent(AdapterEvent("Pritatro APX Radio", true, "eth0", new[] { "10.77.0.1" })));
            Assert.False(monitor.ValidateMotRadioEvent(AdapterEvent("Pritatro APX Radio", true, "Pritatro APX Radio", null)));
        }

        /// <summary>
        /// Wraps the adapter's properties as TargetInstance, in the shape of a WMI instance event.
        /// </summary>
        private static EventArrivedEventArgs AdapterEvent(string description, bool ipEnabled, string caption, string[] gateways)
        {
            ManagementBaseObject adapter = new ManagementBaseObject(new Dictionary<string, object>
            {
                { "Description", description }, { "IPEnabled", ipEnabled }, { "Caption", caption }, { "DefaultIPGateway", gateways }
            });
            return new EventArrivedEventArgs(new ManagementBaseObject(new Dictionary<string, object> { { "TargetInstance", adapter } }));
        }

        [Fact]
        public void SerialConnectionUsesThePritatroComPort()
        {
            ConnectionFactory factory = new ConnectionFactory();
            Assert.Equal("COM Port of device not found", Assert.Throws<XtractorException>(() => factory.GetSerialConnection()).Message);

            string[] folders = { "/dev/serial", "/dev/serial/by-id" };
            // Only folders missing before the test are made, and only those are removed in the
            // finally block.
            string[] made = folders.Where(f => !Directory.Exists(f)).ToArray();
            string link = "/dev/serial/by-id/usb-Pritatro_XTS_Programming_Cable-if00";
            try
            {
                foreach (string folder in made) { Directory.CreateDirectory(folder); }
                RadioNetwork.Run("ln", "-s /dev/ptmx " + link);
                IConnection connection = factory.GetSerialConnection();
                Assert.Equal("/dev/ptmx", UiHelper.Field<string>(connection, "m_comPort"));

                RecordingView view = new RecordingView();
                XtractorPresenter presenter = new XtractorPresenter(view, new XtractorModel(), RadioPlatform.XTS_XTL, new Logger());
                // The thread-pool scheduler stands in for a GUI thread, as no form exists here.
                presenter.GuiThreadContext = System.Threading.Tasks.TaskScheduler.Default;
                presenter.ReadLogInformation(ShippedCommands(withGeneralCommands: false));
                WaitUntil(() => view.Enables > 0, 20);
                Assert.Equal("Radio Operation Failed: Inappropriate ioctl for device", view.Messages.Single());
            }
            finally
            {
                File.Delete(link);
                // Reversed so by-id goes before its parent; Directory.Delete without recursion
                // throws on a folder that still has entries.
                foreach (string folder in made.Reverse()) { Directory.Delete(folder); }
            }
        }
    }
}
