using System;
using PritatroSolutions.SubscriberTools.Library;
using System.Collections.Generic;
using System.Management;
namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Creates an instance of the desired connection. Use Serial connection
    /// if CAT cable is being used and the Telnet if a TCP connection is
    /// desired.
    /// </summary>
    class ConnectionFactory : IConnectionFactory
    {
        //The Telnet port that the radio uses for TCP communications.
        readonly UInt32 TELNET_PORT = 23;

        /// <summary>
        /// Method returns an instance of the TCP connection
        /// </summary>
        public IConnection GetTcpConnection()
        {
            //Get the IP address of the radio.
            List<String> apxDevicesIP = PortUtility.FindDeviceIPAddresses("APX");
            // When several devices match, only the first address found is used.
            if (apxDevicesIP.Count == 0)
            {
                throw new XtractorException("Ip Address of device not found");
            }

            return GetTcpConnection(apxDevicesIP[0]);
        }


        /// <summary>
        /// Method returns an instance of the TCP connection
        /// </summary>
        public IConnection GetTcpConnection(String ipAddress)
        {
            // Rejects null and empty strings before any connection object is built.
            if(string.IsNullOrEmpty(ipAddress))
            {
                throw new XtractorException("Ip Address of device not specified");
            }
            return new TcpIPConnection(ipAddress, TELNET_PORT);
        }

        /// <summary>
        /// Method returns an instance of the Serial connection
        /// </summary>
        public IConnection GetSerialConnection()
        {
            // An empty string means no serial port's name matched.
            String comPort = GetPortNumOfUSBModem();
            if (String.IsNullOrEmpty(comPort))
            {
                throw new XtractorException("COM Port of device not found");
            }
            return new CommPortConnect(comPort);
        }

        /// <summary>
        ///Extract COM port of device from WMI output
        /// </summary>
        /// <returns>port number as a string in the format of "COMx"</returns>
        private String GetPortNumOfUSBModem()
        {
            String portNum = "";
            // WMI query for serial ports. The first port whose Name contains the matched text, in
            // either casing, wins. Its DeviceID, such as "COM3", is returned.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort"))
            foreach (ManagementObject queryObj in searcher.Get())
            {
                String portName = (String)queryObj["Name"];
                if (portName.Contains("Pritatro") || portName.Contains("pritatro"))
                {
                    portNum = (String)queryObj["DeviceID"];
                    break;
                }
            }
            return portNum;
        }
    }
}
