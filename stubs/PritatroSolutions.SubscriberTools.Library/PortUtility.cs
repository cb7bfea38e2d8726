// Stand-in for the maker's PritatroSolutions.SubscriberTools.Library (not to be had here):
// finds a radio's address as the IPv4 gateway of the network adapters named after it.
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace PritatroSolutions.SubscriberTools.Library
{
    public static class PortUtility
    {
        /// <summary>
        /// The IPv4 gateway addresses of the adapters whose description holds the device name.
        /// </summary>
        public static List<string> FindDeviceIPAddresses(string deviceName)
        {
            List<string> addresses = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (!adapter.Description.Contains(deviceName))
                {
                    continue;
                }
                foreach (GatewayIPAddressInformation gateway in adapter.GetIPProperties().GatewayAddresses)
                {
                    if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        addresses.Add(gateway.Address.ToString());
                    }
                }
            }
            return addresses;
        }
    }
}
