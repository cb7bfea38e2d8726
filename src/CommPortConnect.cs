/*
 * Wraps a serial port as a connection. The constructor only records the port name; Open builds the
 * port at 115200 baud, 8 data bits, no parity and one stop bit, then opens it. Read, write and
 * status calls lock on the port object so that calls from different threads don't interleave on
 * the wire. Close and Dispose release the port and set the field to null, after which IsOpen
 * reports false. The read, write and flush methods dereference the port, so Open must be called
 * before them.
 */
using System;
using System.IO.Ports;
using PritatroSolutions.SubscriberTools.Library;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Wrapper on the serial transport.
    /// </summary>
    public class CommPortConnect : IConnection
    {
        public SerialPort m_sPort;
        private string m_connType;
        private bool m_connSuccess;
        private String m_comPort;
        System.IO.Stream m_comportBaseStream;
        
        public string ConnectionType
        {
            get { return m_connType; }
        }

        public bool ConnectionSuccess
        {
            get { return m_connSuccess; }
        }

        public CommPortConnect(string comPort)
        {
            m_connType = "Serial";
            m_comPort = comPort;
        }

        public void Open()
        {
            m_sPort = new SerialPort(m_comPort);
            m_sPort.BaudRate = 115200;
            m_sPort.DataBits = 8;
            m_sPort.Parity = Parity.None;
            m_sPort.StopBits = StopBits.One;
            // The port starts with RTS/CTS flow control, and the check after opening may turn it
            // off.
            m_sPort.Handshake = Handshake.RequestToSend;
            m_sPort.WriteTimeout = 1000; //Programming specific
            m_sPort.ReadTimeout = 2000; //Programming specific
            m_sPort.Open();
            m_comportBaseStream = m_sPort.BaseStream;
            // If the device isn't asserting CTS, writes under RTS handshaking would stall until
            // the 1000 ms WriteTimeout and throw. Flow control is therefore dropped to None.
            if (!m_sPort.CtsHolding)
            {
                m_sPort.Handshake = Handshake.None;
            }

            // This is reached only after the port opened without throwing, so a failed Open leaves
            // the flag unchanged.
            m_connSuccess = true;
        }

        /// <summary>
        /// Read data from the serial port
        /// </summary>
        public string Read()
        {
            string line = "";
            Byte[] rBuffer = new Byte[2048];
            lock (m_sPort)
            {
                // Blocks until at least one byte arrives or the 2000 ms ReadTimeout expires, which
                // throws TimeoutException. It returns at most 2048 bytes, which may be only part
                // of a reply.
                int lineLength = m_sPort.Read(rBuffer, 0, rBuffer.Length);
                // ASCII decoding turns any byte above 127 into '?'.
                line = System.Text.Encoding.ASCII.GetString(rBuffer, 0, lineLength);
            }
            return line;
        }

        /// <summary>
        /// Read data from the buffer
        /// </summary>
        public string ReadExisting()
        {
            string line = "";
            lock (m_sPort)
            {
                line = m_sPort.ReadExisting();
            }

            return line;
        }

        /// <summary>
        /// Make a write
        /// </summary>
        /// <param name="writeData">The data to be written out</param>
        public void Write(string writeData)
        {
            lock (m_sPort)
            {
                m_sPort.Write(writeData);
            }
        }

        public void WriteBytes(Byte[] cmdBytes, int cmdByteLength)
        {
            lock(m_sPort)
            {
                m_sPort.Write(cmdBytes, 0, cmdByteLength);
            }
        }

        public bool IsDataAvailableToRead()
        {
            int bytesToRead = 0;
            lock (m_sPort)
            {
                // This is a snapshot, so bytes arriving right after the check are not counted.
                bytesToRead = m_sPort.BytesToRead;
            }

            if(bytesToRead > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        ////Flush the serial port
        public void flush()
        {
            m_sPort.DiscardInBuffer();
        }

        public void Close()
        {
            try
            {
                if (m_sPort != null)
                {
                    //Close the stream first and then the com port.
                    m_comportBaseStream.Close();
                    // Nulling the field makes a second Close, or a later Dispose, do nothing.
                    m_sPort.Dispose();
                    m_sPort = null;
                }
            }
            catch (Exception)
            {
                //Do nothing
            }
            finally
            {
                // Runs only if the try block threw before nulling the field, so the port is still
                // disposed on that path.
                if (m_sPort != null)
                {
                    m_sPort.Dispose();
                    m_sPort = null;
                }
            }
        }

        public void Dispose()
        {
            if (m_sPort != null)
            {
                m_sPort.Dispose();
            }
            m_sPort = null;
        }

        /// <summary>
        /// Changes the rate on an existing port and returns false before Open or after Close.
        /// </summary>
        public bool SetBaudRate(int newBaudRate)
        {
            bool status = false;
            if (m_sPort != null)
            {
                m_sPort.BaudRate = newBaudRate;
                status = true;
            }
            return status;
        }

        public bool IsOpen
        {
            get
            {
                if (m_sPort == null)
                {
                    return false;
                }

                return m_sPort.IsOpen;
            }
        }
    }
}
