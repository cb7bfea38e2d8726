// Stand-in for a radio's debugger (a device, not rebuilt): listens on TCP port 23 and answers the
// commands the Xtractor sends, line by line, so the program's jobs can run without a radio.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RadioStandIn
{
    public class RadioServer
    {
        public const string StartStreamCommand = "log:stream on";
        public const string StopStreamCommand = "log:stream off";

        private readonly TcpListener m_listener;
        private readonly string m_model;
        private readonly string m_serial;
        private readonly bool m_resetCaptured;
        private readonly string m_banner;
        private readonly int m_dropAfterMs;
        private readonly List<string> m_received = new List<string>();
        private readonly object m_writeLock = new object();
        private TcpClient m_client;
        private Timer m_streamTimer;
        private Timer m_dropTimer;
        private int m_streamLine;

        public RadioServer(IPAddress address, string model, string serial, bool resetCaptured,
                           int dropAfterMs = 0, string banner = "Welcome to host radio debugger")
        {
            m_listener = new TcpListener(address, 23);
            m_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_model = model;
            m_serial = serial;
            m_resetCaptured = resetCaptured;
            m_dropAfterMs = dropAfterMs;
            m_banner = banner;
        }

        /// <summary>Every command received so far, in order.</summary>
        public List<string> Received
        {
            get { lock (m_received) { return new List<string>(m_received); } }
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
            DropConnection();
        }

        /// <summary>Closes the current client's connection, as a radio that resets does.</summary>
        public void DropConnection()
        {
            StopStream();
            TcpClient client = m_client;
            if (client != null)
            {
                client.Client.Close(0);
            }
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    m_client = m_listener.AcceptTcpClient();
                    Serve(m_client);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StringBuilder line = new StringBuilder();
            bool inDebug = false;
            byte[] buffer = new byte[1024];
            try
            {
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char c in Encoding.ASCII.GetString(buffer, 0, count))
                    {
                        if (c != '\r' && c != '\n')
                        {
                            line.Append(c);
                        }
                        else if (line.Length > 0)
                        {
                            inDebug = Answer(stream, line.ToString(), inDebug);
                            line.Clear();
                        }
                    }
                }
            }
            catch (Exception) { }
            StopStream();
            client.Close();
        }

        private bool Answer(NetworkStream stream, string command, bool inDebug)
        {
            Console.WriteLine("received: " + command);
            lock (m_received) { m_received.Add(command); }

            if (command == "radiodebugger" || command == "AT_DEBUG")
            {
                Send(stream, m_banner + "\r\n> ");
                return true;
            }
            if (!inDebug || command == "Xtractor_App_Poll_Cmd_Ignore")
            {
                return inDebug;
            }
            switch (command)
            {
                case "VER":
                    Send(stream, "Radio version information\r\n Model Number: " + m_model + "\r\n Serial Num: " + m_serial +
                                 "\r\n Firmware: R01.02.03\r\n> ");
                    break;
                case "ERR:DUMP":
                    Send(stream, "Error log\r\n 0001 WARN low battery\r\n" +
                                 (m_resetCaptured ? " Capture RAM holds reset data\r\n" : " No reset captured\r\n") + "> ");
                    break;
                case "err:rcdump":
                    StringBuilder block = new StringBuilder("Reset data\r\n");
                    for (int i = 0; i < 64; i++)
                    {
                        block.AppendFormat(" {0:X4}: {1}\r\n", i * 16, BitConverter.ToString(BitConverter.GetBytes(i * 2654435761L)));
                    }
                    Send(stream, block + "> ");
                    break;
                case StartStreamCommand:
                    Send(stream, command + " OK\r\n");
                    m_streamTimer = new Timer(StreamLine, stream, 0, 200);
                    if (m_dropAfterMs > 0)
                    {
                        // Kept in a field so the collector cannot drop the timer before it fires.
                        m_dropTimer = new Timer(state => DropConnection(), null, m_dropAfterMs, Timeout.Infinite);
                    }
                    break;
                case StopStreamCommand:
                    StopStream();
                    Send(stream, command + " OK\r\n");
                    break;
                case "EXIT_DEBUG":
                    Send(stream, "Leaving debug mode\r\n");
                    return false;
                default:
                    Send(stream, command + " OK\r\n> ");
                    break;
            }
            return true;
        }

        private void StreamLine(object stream)
        {
            try
            {
                Send((NetworkStream)stream, DateTime.Now.ToString("HH:mm:ss.fff") + " stream line " + m_streamLine++ + "\r\n");
            }
            catch (Exception)
            {
                StopStream();
            }
        }

        private void StopStream()
        {
            Timer timer = m_streamTimer;
            if (timer != null)
            {
                timer.Dispose();
            }
            m_streamTimer = null;
        }

        private void Send(NetworkStream stream, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            lock (m_writeLock)
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
