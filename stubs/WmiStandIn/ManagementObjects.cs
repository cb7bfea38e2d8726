// Stand-in for WMI (System.Management, a Windows service; Mono throws NotImplementedException):
// the objects and queries the program uses, read from what this machine really has.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }
        public object Value { get; }
    }

    public class PropertyDataCollection
    {
        private readonly IDictionary<string, object> m_values;
        internal PropertyDataCollection(IDictionary<string, object> values) { m_values = values; }
        /// <summary>
        /// A missing property name throws KeyNotFoundException here, where System.Management throws
        /// ManagementException.
        /// </summary>
        public PropertyData this[string propertyName] { get { return new PropertyData(m_values[propertyName]); } }
    }

    public class ManagementBaseObject
    {
        internal readonly IDictionary<string, object> m_values;

        public ManagementBaseObject(IDictionary<string, object> properties)
        {
            m_values = properties;
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; }
        public object this[string propertyName] { get { return Properties[propertyName].Value; } }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(IDictionary<string, object> properties) : base(properties) { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string m_className;

        /// <summary>Takes "SELECT * FROM class" for Win32_SerialPort and Win32_NetworkAdapterConfiguration.</summary>
        public ManagementObjectSearcher(string queryString)
        {
            m_className = queryString.Substring(queryString.LastIndexOf(' ') + 1);
        }

        /// <summary>
        /// Returns a List, not the ManagementObjectCollection that Get returns in
        /// System.Management.
        /// </summary>
        public List<ManagementObject> Get()
        {
            return Instances(m_className);
        }

        public void Dispose() { }

        internal static List<ManagementObject> Instances(string className)
        {
            switch (className)
            {
                case "Win32_SerialPort": return SerialPorts();
                case "Win32_NetworkAdapterConfiguration": return NetworkAdapters();
                // Any other class, even one that WMI has, throws here; only the two classes above
                // are served.
                default: throw new ManagementException("Invalid class " + className);
            }
        }

        /// <summary>One port per link in /dev/serial/by-id: Name the link's name, DeviceID the device it points at.</summary>
        private static List<ManagementObject> SerialPorts()
        {
            // Unlike Win32_SerialPort, whose DeviceID is a COM name such as COM3, DeviceID here is
            // a /dev path and Name is the link's file name.
            List<ManagementObject> ports = new List<ManagementObject>();
            if (Directory.Exists("/dev/serial/by-id"))
            {
                foreach (string link in Directory.GetFiles("/dev/serial/by-id"))
                {
                    StringBuilder device = new StringBuilder(4096);
                    realpath(link, device);
                    ports.Add(new ManagementObject(new Dictionary<string, object>
                    {
                        { "Name", Path.GetFileName(link) },
                        { "DeviceID", device.ToString() }
                    }));
                }
            }
            return ports;
        }

        /// <summary>
        /// One configuration per network interface: Description and Caption its alias, else its name;
        /// IPEnabled when it is up with an IPv4 address; DefaultIPGateway its IPv4 gateways, null when none.
        /// </summary>
        private static List<ManagementObject> NetworkAdapters()
        {
            List<ManagementObject> adapters = new List<ManagementObject>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                string aliasFile = "/sys/class/net/" + adapter.Name + "/ifalias";
                string alias = File.Exists(aliasFile) ? File.ReadAllText(aliasFile).Trim() : "";
                string description = alias.Length > 0 ? alias : adapter.Name;
                IPInterfaceProperties ip = adapter.GetIPProperties();
                string[] gateways = ip.GatewayAddresses.Select(g => g.Address)
                    .Where(a => a.AddressFamily == AddressFamily.InterNetwork).Select(a => a.ToString()).ToArray();
                adapters.Add(new ManagementObject(new Dictionary<string, object>
                {
                    { "Description", description },
                    { "Caption", description },
                    { "IPEnabled", adapter.OperationalStatus == OperationalStatus.Up
                                   && ip.UnicastAddresses.Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork) },
                    { "DefaultIPGateway", gateways.Length > 0 ? gateways : null }
                }));
            }
            return adapters;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr realpath(string path, StringBuilder resolvedPath);
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }
}
