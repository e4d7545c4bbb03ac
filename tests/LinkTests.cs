/*
 * Drives SerialPortLink and BlueToothLink through the ILink interface: configure, connect, write a
 * text command, read the reply and disconnect, with each step returning a result checked for
 * success, failure or its error text. The serial tests use the port name a DeviceStandIn reports.
 * The Bluetooth tests list devices from the BLUETOOTH_DEVICES environment variable, written as
 * comma-separated name=port pairs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SerialPortWrapper.Commands;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Links.BlueToothLink;
using SerialPortWrapper.Links.SerialPortLink;
using Xunit;

namespace Tests
{
    public class LinkTests
    {
        /// <summary>
        /// Sends plain text such as ATI; all command behaviour comes from CommanBase.
        /// </summary>
        private class TextCommand : CommanBase
        {
            public TextCommand(string text) : base(text)
            {
            }
        }

        /// <summary>
        /// A new source is created on each access, so every awaited step gets its own 20-second
        /// limit.
        /// </summary>
        private static CancellationToken Token => new CancellationTokenSource(TimeSpan.FromSeconds(20)).Token;

        private static ILink SerialLink(string portName)
        {
            ILink link = new SerialPortLink();
            // Configure is called before any Connect, setting 115200 baud and one stop bit.
            link.Configure(new SerialPortLinkConfiguration { SerialPortName = portName, SerialPortBaudRate = 115200, SerialPortStopBits = System.IO.Ports.StopBits.One });
            return link;
        }

        [Fact]
        public async Task SerialLinkWritesACommandAndReadsTheReply()
        {
            using (var device = new DeviceStandIn("serial"))
            {
                var link = SerialLink(device.FirstLine);
                await link.GetAvaliablePorts(Token);

                Assert.True((await link.Connect(Token)).IsSuccess);
                Assert.True((await link.WriteAsync(new TextCommand("ATI"), Token)).IsSuccess);
                var reply = await link.ReadAsync(Token);
                Assert.True((await link.Disconnect(Token)).IsSuccess);

                // The reply text is the echoed command followed by OK, each line ending in CR LF.
                Assert.Equal("ATI\r\nOK\r\n", reply.Value.ResponseText);
            }
        }

        [Fact]
        public async Task SerialLinkRefusesASecondConnectAndGivesNoReplyWhenCancelled()
        {
            using (var device = new DeviceStandIn("serial"))
            {
                var link = SerialLink(device.FirstLine);
                Assert.True((await link.Connect(Token)).IsSuccess);

                // A second Connect on an open link fails with this message instead of reopening
                // the port.
                Assert.Equal("Serial port already opened", (await link.Connect(Token)).Error);
                // An already-cancelled token makes ReadAsync return an empty value rather than
                // throw.
                Assert.False((await link.ReadAsync(new CancellationToken(true))).HasValue);
                await link.Disconnect(Token);
            }
        }

        [Fact]
        public async Task SerialLinkToAMissingPortFails()
        {
            // A port that does not exist gives a failed result, not an exception.
            Assert.True((await SerialLink("/dev/no-such-port").Connect(Token)).IsFailure);
        }

        [Fact]
        public async Task BluetoothLinkConnectsByNameWritesAndReadsTheReply()
        {
            var port = DeviceStandIn.FreePort();
            using (new DeviceStandIn("bluetooth", port.ToString()))
            {
                // The variable is process-wide; Sensor maps to the free port the DeviceStandIn was
                // started with, and Other to port 1.
                Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", $"Other=1,Sensor={port}");
                ILink link = new BlueToothLink();
                link.Configure(new BlueToothLinkConfiguration { DeviceName = "Sensor" });

                // Discovery lists the names in the order they appear in the variable.
                Assert.Equal(new[] { "Other", "Sensor" }, (await link.GetAvaliablePorts(Token)).Value);
                Assert.True((await link.Connect(Token)).IsSuccess);
                Assert.True((await link.WriteAsync(new TextCommand("AT+VER"), Token)).IsSuccess);
                var reply = await link.ReadAsync(Token);
                Assert.True((await link.Disconnect(Token)).IsSuccess);

                Assert.Equal("AT+VER\r\nOK\r\n", reply.Value.ResponseText);
            }
        }

        [Fact]
        public async Task BluetoothLinkToAnUndiscoveredNameFails()
        {
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "Sensor=1");
            ILink link = new BlueToothLink();
            link.Configure(new BlueToothLinkConfiguration { DeviceName = "Printer" });
            await link.GetAvaliablePorts(Token);

            // Printer is not among the discovered names, so Connect fails with this message.
            Assert.Equal("device not found", (await link.Connect(Token)).Error);
        }
    }
}
