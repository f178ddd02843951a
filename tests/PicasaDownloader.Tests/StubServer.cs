using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace PicasaDownloader.Tests
{
    /// <summary>
    /// Starts the PicasaWeb stand-in of stubs/ on a free local port, points the program's
    /// albums and accounts settings at it, and sends downloads to a fresh pictures folder.
    /// </summary>
    public class StubServer
    {
        public StubServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            new Thread(() => PicasaWeb.Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
            for (int tries = 0; ; tries++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(100);
                }
            }
            Properties.Settings.Default["PicasaWebUrl"] = BaseUrl;
            Properties.Settings.Default["AccountsUrl"] = BaseUrl;

            Pictures = Path.Combine(Path.GetTempPath(), "PicasaDownloaderTests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Pictures);
        }

        public string BaseUrl { get; private set; }

        public string Pictures { get; private set; }

        /// <summary>
        /// The stand-in's data folder: data/{user}/{album title}/{photos}.
        /// </summary>
        public static string Data(params string[] parts)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", Path.Combine(parts));
        }
    }

    [CollectionDefinition("stub")]
    public class StubCollection : ICollectionFixture<StubServer>
    {
    }
}
