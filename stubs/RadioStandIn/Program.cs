// Stand-in for a radio's debugger (a device, not rebuilt): the console program around RadioServer.
using System;
using System.Net;

namespace RadioStandIn
{
    static class Program
    {
        /// <summary>
        /// RadioStandIn.exe [address] [--model M] [--serial S] [--capture] [--drop-after SECONDS]
        /// Enter on the console drops the connection, as a radio that resets does.
        /// </summary>
        static void Main(string[] args)
        {
            string address = "127.0.0.1", model = "M25URS9PW1AN", serial = "123ABC4567";
            bool capture = false;
            int dropAfter = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--model": model = args[++i]; break;
                    case "--serial": serial = args[++i]; break;
                    case "--capture": capture = true; break;
                    case "--drop-after": dropAfter = int.Parse(args[++i]) * 1000; break;
                    default: address = args[i]; break;
                }
            }

            RadioServer radio = new RadioServer(IPAddress.Parse(address), model, serial, capture, dropAfter);
            radio.Start();
            Console.WriteLine("Radio stand-in {0} serial {1} listening on {2}:23; Enter drops the connection", model, serial, address);
            while (Console.ReadLine() != null)
            {
                radio.DropConnection();
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
