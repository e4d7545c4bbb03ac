/*
 * Runs a Python script that plays a device as a child process for the length of a test, keeps the
 * first line it prints as the place to connect to, and kills it on Dispose. Static helpers find
 * files below the folder holding Solution.sln and pick an unused loopback port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
            var script = RepositoryPath("stubs", "devices", "device.py");
            // Standard output is redirected so that its first line can be read below; the
            // arguments are joined with single spaces.
            _process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {string.Join(" ", arguments)}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the script prints its first line, so the constructor returns
            // only once the device reports where it is; if the script exits first, FirstLine is
            // null.
            FirstLine = _process.StandardOutput.ReadLine();
        }

        /// <summary>The pseudo-terminal's path, or the listening address.</summary>
        public string FirstLine { get; }

        /// <summary>A path below the project's root, found upwards from the test's folder.</summary>
        public static string RepositoryPath(params string[] parts)
        {
            // Starts at the working folder and walks up one parent at a time; with no Solution.sln
            // up to the root, Parent becomes null and the loop's next check throws.
            var folder = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!File.Exists(Path.Combine(folder.FullName, "Solution.sln"))) folder = folder.Parent;
            return Path.Combine(new[] { folder.FullName }.Concat(parts).ToArray());
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // device can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            // Waiting for exit makes sure the device has stopped before the next test starts.
            _process.WaitForExit();
        }
    }
}
