using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>Runs stubs/devices/device.py for a test and stops it afterwards.</summary>
    internal sealed class DeviceStandIn : IDisposable
    {
        private readonly Process _process;

        public DeviceStandIn(params string[] arguments)
        {
            var folder = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs", "devices"))) folder = folder.Parent;
            var script = Path.Combine(folder.FullName, "stubs", "devices", "device.py");
            _process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {string.Join(" ", arguments)}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            FirstLine = _process.StandardOutput.ReadLine();
        }

        /// <summary>The pseudo-terminal's path, or the listening address.</summary>
        public string FirstLine { get; }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
        }
    }
}
