using System;
using System.Management;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Used to monitor network connections for the Pritatro APX radios
    /// </summary>
    public class NetworkAdapterMonitor
    {
        /// <summary>
        /// Stays null when no handler was given, which makes Start and Stop throw.
        /// </summary>
        private ManagementEventWatcher m_adapterChanged = null;

        /// <summary>
        /// Sets up a new network connection monitor
        /// </summary>
        /// <param name="adapterChangedEventHandler">the handler to call when a connection change is detected</param>
        public NetworkAdapterMonitor(EventArrivedEventHandler adapterChangedEventHandler)
        {
            // Without a handler no watcher is created at all, so this monitor can never be
            // started.
            if (adapterChangedEventHandler != null)
            {
                WqlEventQuery query = new WqlEventQuery();
                // Instance operation events cover creation, modification and deletion of adapter
                // configurations.
                query.EventClassName = "__InstanceOperationEvent";
                // WMI polls for changes every second, so an event can arrive up to a second after
                // the adapter changes.
                query.WithinInterval = new TimeSpan(0, 0, 1); //1 second
                query.Condition = "TargetInstance ISA 'Win32_NetworkAdapterConfiguration'";
                
                m_adapterChanged = new ManagementEventWatcher(query);
                // The handler runs on a WMI worker thread, not the UI thread.
                m_adapterChanged.EventArrived += new EventArrivedEventHandler(adapterChangedEventHandler);
            }
        }

        /// <summary>
        /// Starts the connection monitor
        /// </summary>
        public void StartInsertionDetector()
        {
            // Guards against a monitor built with a null handler.
            if (m_adapterChanged == null)
            {
                throw new MemberAccessException("The connection detector can not be started because an event handler was not provided");
            }
            m_adapterChanged.Start();
        }

        /// <summary>
        /// Stops the connection monitor
        /// </summary>
        public void StopInsertionDetector()
        {
            if (m_adapterChanged == null)
            {
                throw new MemberAccessException("The connection detector can not be stopped because an event handler was not provided");
            }
            m_adapterChanged.Stop();
        }
        /// <summary>
        /// Used to filter out all of the network configuration changes and determine if there was a valid 
        /// Pritatro APX radio connection change
        /// </summary>
        /// <param name="e">The event args for the network adapter change event</param>
        /// <returns> true if there was a change and false otherwise</returns>
        public bool ValidateMotRadioEvent(EventArrivedEventArgs e)
        {
            // TargetInstance is the adapter configuration after the change.
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];

            // A null Description would throw here rather than return false.
            if (!((string)targetInstance["Description"]).ToLower().Contains("pritatro apx"))
            {
                return false;
            }

            // Adapters with IP disabled are ignored even when their description matches.
            if (((bool)targetInstance.Properties["IPEnabled"].Value) == false)
            {
               return false;
            }

            // Both Description and Caption must match, compared case-insensitively.
            if (!((string)targetInstance["Caption"]).ToLower().Contains("pritatro apx"))
            {
                return false;
            }

            // Requiring a default gateway means the event counts only once the link has an address
            // and route.
            if (targetInstance["DefaultIPGateway"] == null)
            {
                return false;
            }            
            return true;
        }
    }
}
