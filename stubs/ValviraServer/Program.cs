// Stand-in for the valvira web service, which can't be had here. On http://127.0.0.1:<port>/ (a free
// port for 0) it keeps users, sign-ins, apps, tokens, storages and transcoders in memory, serves the
// pages and API calls that QuameRex makes, and prints each request it serves.
// Usage: ValviraServer.exe <port> [<user id>=<type> ...]   (default: one power user)
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ValviraServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var users = args.Skip(1).Select(a => a.Split('=')).ToList();
            if (users.Count == 0)
            {
                users.Add(new[] { "power-user", "power" });
            }
            string transcoders = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "transcoders.json");
            var service = new Service(users, JArray.Parse(File.ReadAllText(transcoders)));

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Listening on http://127.0.0.1:{port}/");
            while (true)
            {
                try
                {
                    service.Serve(listener.GetContext());
                }
                catch (Exception e)
                {
                    // Such as a request that HttpListener itself has already answered.
                    Console.WriteLine($"Request failed: {e.Message}");
                }
            }
        }
    }
}
