// Stand-in for WMI (System.Management, a Windows service; Mono throws NotImplementedException):
// instance operation events, found by polling this machine's objects every WithinInterval.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Management
{
    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        public EventArrivedEventArgs(ManagementBaseObject newEvent) { NewEvent = newEvent; }
        public ManagementBaseObject NewEvent { get; }
    }

    public class WqlEventQuery
    {
        public string EventClassName { get; set; }
        public TimeSpan WithinInterval { get; set; }
        /// <summary>Only "TargetInstance ISA 'class'" is taken.</summary>
        public string Condition { get; set; }
    }

    public class ManagementEventWatcher
    {
        private readonly WqlEventQuery m_query;
        private CancellationTokenSource m_polling;

        public ManagementEventWatcher(WqlEventQuery query) { m_query = query; }

        public event EventArrivedEventHandler EventArrived;

        /// <summary>Raises EventArrived for each instance that appears or changes from now on.</summary>
        public void Start()
        {
            Stop();
            CancellationTokenSource polling = new CancellationTokenSource();
            m_polling = polling;
            // EventClassName is never read, so creation, modification and deletion queries act
            // alike: an event for each instance new or changed since the last poll and none for a
            // removed one, unlike WMI, which raises only the event class the query names.
            string className = m_query.Condition.Split('\'')[1];
            Dictionary<string, ManagementObject> seen = Snapshot(className);
            new Thread(() =>
            {
                while (!polling.Token.WaitHandle.WaitOne(m_query.WithinInterval))
                {
                    Dictionary<string, ManagementObject> now = Snapshot(className);
                    foreach (KeyValuePair<string, ManagementObject> instance in now.Where(i => !seen.ContainsKey(i.Key)))
                    {
                        if (polling.IsCancellationRequested) { break; }
                        EventArrived?.Invoke(this, new EventArrivedEventArgs(new ManagementBaseObject(
                            new Dictionary<string, object> { { "TargetInstance", instance.Value } })));
                    }
                    seen = now;
                }
            }) { IsBackground = true, Name = "WmiEventWatcher" }.Start();
        }

        public void Stop()
        {
            m_polling?.Cancel();
        }

        /// <summary>The instances keyed by all their property values, so a changed one counts as new.</summary>
        private static Dictionary<string, ManagementObject> Snapshot(string className)
        {
            Dictionary<string, ManagementObject> instances = new Dictionary<string, ManagementObject>();
            foreach (ManagementObject instance in ManagementObjectSearcher.Instances(className))
            {
                instances[Describe(instance)] = instance;
            }
            return instances;
        }

        private static string Describe(ManagementObject instance)
        {
            return string.Join("|", instance.m_values.Values.Select(v => v is string[] list ? string.Join(",", list) : Convert.ToString(v)));
        }
    }
}
