using System;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Used to create a TCP/IP connection to a radio
    /// </summary>
    class TcpIPConnection : IConnection, IDisposable
    {
        private NetworkStream m_netStream;
        private TcpClient m_tClient;
        private uint m_port;
        private string m_connectionData;
        private string m_connectType;
        private bool m_connectSuccess = false;

        public string ConnectionType { get { return m_connectType; } }
        public bool ConnectionSuccess { get { return m_connectSuccess; } }
        public int ReadPacketMaxSize { get; set; }
        /// <summary>
        /// Connected reflects the last socket operation, so it can stay true after the peer has
        /// gone.
        /// </summary>
        public bool IsOpen { get { return (m_tClient != null) ? m_tClient.Connected : false; } }
        /// <summary>
        /// Serializes reads, writes and availability checks between the worker and the health
        /// thread.
        /// </summary>
        private Object m_streamLock = new Object();                
        
        /// <summary>
        /// Create a new connection to the radio's Air Interface over TCP/IP 
        /// </summary>
        /// <param name="connData">the IP Address to connect to</param>
        /// <param name="portNum">the port to connect to</param>
        public TcpIPConnection(string connData, uint portNum)
        {
            m_port = portNum;
            m_connectionData = connData;
            m_connectType = "TcpIp";
            // Bytes read per call; Read allocates a buffer of this size every time.
            ReadPacketMaxSize = 10240;
        }

        /// <summary>
        /// Open the TCP/IP connection
        /// </summary>
        public void Open()
        {
            try
            {
                m_tClient = new TcpClient();                
                // connData must be a literal IP address, since Parse does not resolve host names.
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(m_connectionData), (int)m_port);
                m_tClient.Connect(ep);
                m_netStream = m_tClient.GetStream();
                // A read that blocks longer than 2 seconds throws an IOException instead of
                // hanging.
                m_netStream.ReadTimeout = 2000;
                m_connectSuccess = true;
            }
            catch
            {
                // Closing releases the socket; nulling the client makes IsOpen false, so the next
                // availability check tries Open again.
                m_tClient?.Close();
                m_tClient = null;
                throw;
            }
        }

        /// <summary>
        /// Read the connection data available
        /// </summary>
        /// <returns>the data read from the connection</returns>
        public string Read()
        {
            string data = "";

            byte[] iDataBytes = new byte[ReadPacketMaxSize];

            lock (m_streamLock)
            {
                // Returns as soon as any bytes arrive, so one message may span several Read calls.
                int bytesRead = m_netStream.Read(iDataBytes, 0, iDataBytes.Length);
                // ASCII decoding turns bytes above 127 into question marks.
                data = Encoding.ASCII.GetString(iDataBytes,0,bytesRead);
            }
            return data;
        }

        /// <summary>
        /// Write the string data to the TCP/IP connection
        /// </summary>
        /// <param name="writeData">the string data to write over the connection</param>
        public void Write(string writeData)
        {
            byte[] cByteArray = Encoding.ASCII.GetBytes(writeData);
            lock (m_streamLock)
            {
                // Commands are expected to already carry their line terminator.
                m_netStream.Write(cByteArray, 0, cByteArray.Length);
            }           
        }

        /// <summary>
        /// Write the specified byte data to the TCP/IP connection
        /// </summary>
        /// <param name="cmdBytes">the byte data to write over the connection</param>
        /// <param name="cmdByteLength">the number of bytes to write</param>
        public void WriteBytes(byte[] cmdBytes, int cmdByteLength)
        {
            lock(m_streamLock)
            {
                m_netStream.Write(cmdBytes, 0, cmdByteLength);
            }           
        }

        /// <summary>
        /// Check whether data is available to read on the stream
        /// </summary>
        public bool IsDataAvailableToRead()
        {
            bool isAvailable = false;
            lock (m_streamLock)
            {
                // True only when bytes are buffered right now; a slow radio may still send more
                // later.
                isAvailable = m_netStream.DataAvailable;                
            }
            return isAvailable;
        }

        public void flush()
        {
            m_netStream.Flush();
        }

        /// <summary>
        /// Close the TCP/IP connection and release any resources
        /// </summary>
        public void Close()
        {
            if (m_netStream != null)
            {
                // The network stream is closed before the client so that pending writes are
                // flushed first.
                m_netStream.Flush();
                m_netStream.Close();
                m_netStream = null;
            }

            if (m_tClient != null)
            {
                m_tClient.Close();
                m_tClient = null;
            }
        }

        /// <summary>
        /// Dispose of any used resources
        /// </summary>
        public void Dispose()
        {
            Close();
            // Close already set the stream to null, so this dispose branch does not run after it.
            if (m_netStream != null)
            {
                m_netStream.Dispose();
            }
        }
    }
}
