/*
 * Exercises GpsSerialPort against a DeviceStandIn whose FirstLine is used as the port name. It
 * checks the periodic info events, the IMEI validity rule, YModem uploads with their progress
 * events in order, the timeout when boot mode is never entered, and the packet layout built by
 * PacketBuilder. Info and upload results arrive through events raised later, so each test waits on
 * a reset event with a time limit before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FirmwareUpdated.Protocol;
using FirmwareUpdated.Protocol.Parsing;
using FirmwareUpdated.Protocol.YModem;
using Xunit;

namespace Tests
{
    public class GpsSerialPortTests
    {
        [Fact]
        public void GetPeriodicInfoRaisesTheCodeVersionAndTheImei()
        {
            using (var device = new DeviceStandIn("gps", "03.25.14", "356307042441013", Path.GetTempFileName()))
            using (var gps = new GpsSerialPort { PortName = device.FirstLine })
            using (var versionReceived = new ManualResetEventSlim())
            {
                string version = null, imei = null;
                gps.CodeVersionReceived += (sender, e) => { version = e.CodeVersion; versionReceived.Set(); };
                gps.ImeiReceived += (sender, e) => imei = e.Imei;

                gps.GetPeriodicInfo();

                // Only the version event is waited on, so the IMEI assertion counts on
                // ImeiReceived having been raised by the time the version arrives.
                Assert.True(versionReceived.Wait(TimeSpan.FromSeconds(5)));
                Assert.Equal("03.25.14", version);
                Assert.Equal("356307042441013", imei);
            }
        }

        [Theory]
        [InlineData("356307042441013\r", true)]
        [InlineData("35630704244101\r", false)]
        [InlineData("35630704244101X\r", false)]
        [InlineData("ERROR\r", false)]
        public void ImeiResponseIsValidOnlyForFifteenDigits(string line, bool valid)
        {
            // Valid means exactly fifteen digits before the carriage return: fourteen digits, a
            // letter among the digits, or an error text all fail.
            var response = new ImeiResponse(line);

            Assert.Equal(valid, response.IsValid);
            // A valid response keeps the line without its trailing carriage return; an invalid one
            // keeps null.
            Assert.Equal(valid ? line.TrimEnd('\r') : null, response.Response);
        }

        [Fact]
        public void SendFileUploadsTheFileWithItsEventsInOrder()
        {
            var output = Path.GetTempFileName();
            // 700 bytes is not a multiple of 128, so with 128-byte blocks the upload takes
            // ceil(700 / 128) = 6 blocks, the last one partly padding.
            var data = Enumerable.Range(0, 700).Select(i => (byte) (i * 7)).ToArray();
            using (var device = new DeviceStandIn("gps", "03.25.14", "356307042441013", output))
            using (var gps = new GpsSerialPort { PortName = device.FirstLine })
            using (var ended = new AutoResetEvent(false))
            {
                var events = new List<string>();
                gps.FileTransmissionProgressChanged += (sender, e) =>
                {
                    // Progress events are recorded as their percentage and every other state by
                    // its name, so one list checks both the order of states and the percentages.
                    events.Add(e.State == TransmissionState.TransmissionProgressChanged ? e.ProgressPercentage.ToString() : e.State.ToString());
                    if (e.State == TransmissionState.FileTransmitted) ended.Set();
                };
                // A timeout also releases the wait, so a stuck upload fails on the event list
                // instead of waiting out the full minute.
                gps.Timeout += (sender, e) => ended.Set();

                gps.SendFile(data, "firmware.bin");

                // ended is an AutoResetEvent, so this wait resets it and the same event can signal
                // the end of the second upload below.
                Assert.True(ended.WaitOne(TimeSpan.FromSeconds(60)));
                // Six blocks give 100 * n / 6 rounded down for n = 1 to 6: 16, 33, 50, 66, 83 and
                // 100.
                Assert.Equal(new[] { "UARTBootModeEntered", "TransmissionStarted", "16", "33", "50", "66", "83", "100", "TransmissionEnded", "FileTransmitted" }, events);
                Assert.Equal(data, File.ReadAllBytes(output));

                // The device reports type 1 (fm_device_inf), whose data blocks are 1024 bytes.
                events.Clear();
                // The output file is removed so the second comparison reads only what the second
                // upload wrote.
                File.Delete(output);
                // The info query is the only step between the two uploads, and after it the same
                // 700 bytes fit in one block, so progress goes straight to 100.
                gps.GetPeriodicInfo();
                gps.SendFile(data, "firmware.bin");

                Assert.True(ended.WaitOne(TimeSpan.FromSeconds(60)));
                Assert.Equal(new[] { "UARTBootModeEntered", "TransmissionStarted", "100", "TransmissionEnded", "FileTransmitted" }, events);
                Assert.Equal(data, File.ReadAllBytes(output));
            }
        }

        [Fact]
        public void SendFileToADeviceThatNeverEntersBootModeEndsInTimeout()
        {
            using (var device = new DeviceStandIn("gps", "03.25.14", "356307042441013", Path.GetTempFileName(), "--no-boot"))
            using (var gps = new GpsSerialPort { PortName = device.FirstLine })
            using (var timedOut = new ManualResetEventSlim())
            {
                var states = new List<TransmissionState>();
                gps.FileTransmissionProgressChanged += (sender, e) => states.Add(e.State);
                gps.Timeout += (sender, e) => timedOut.Set();

                gps.SendFile(new byte[] { 1, 2, 3 }, "firmware.bin");

                Assert.True(timedOut.Wait(TimeSpan.FromSeconds(90)));
                // Not even UARTBootModeEntered is raised: a device that never enters boot mode
                // produces no progress state before Timeout.
                Assert.Empty(states);
            }
        }

        [Fact]
        public void PacketBuilderLaysOutHeaderPaddedDataBlocksAndTheLastBlock()
        {
            var data = Enumerable.Range(0, 200).Select(i => (byte) i).ToArray();

            // The third argument selects the block size: 0 gives 128-byte data blocks and 1 gives
            // 1024-byte ones, as the last two assertions show.
            var packets = PacketBuilder.BuildFromFile(data, "a.bin", 0).Select(p => p.Buffer).ToList();

            // 200 bytes give four packets: the header block, two data blocks (128 bytes, then 72
            // bytes plus 56 bytes of padding) and a closing block. Each is 133 bytes: 3 lead
            // bytes, 128 data bytes and 2 check bytes.
            Assert.Equal(4, packets.Count);
            Assert.All(packets, p => Assert.Equal(133, p.Length));
            // Each packet starts with the YModem start byte, then the block number and its
            // complement: 0 and 255 here, 1 and 254 in the next packet.
            Assert.Equal(new byte[] { 1, 0, 255 }, packets[0].Take(3));
            // The header block carries the file name and the size as decimal text, each ending in
            // a zero byte, then zeros up to 128: 6 + 4 + 118.
            Assert.Equal("a.bin\0" + "200\0" + new string('\0', 118), new string(packets[0].Skip(3).Take(128).Select(b => (char) b).ToArray()));
            Assert.Equal(new byte[] { 0x51, 0x16 }, packets[0].Skip(131));
            Assert.Equal(new byte[] { 1, 1, 254 }, packets[1].Take(3));
            Assert.Equal(data.Take(128), packets[1].Skip(3).Take(128));
            Assert.Equal(new byte[] { 1, 2, 253 }, packets[2].Take(3));
            // The short last data block is filled up to the full 128 bytes with 0x1A.
            Assert.Equal(data.Skip(128).Concat(Enumerable.Repeat((byte) 0x1A, 56)), packets[2].Skip(3).Take(128));
            Assert.Equal(new byte[] { 0x3B, 0x64 }, packets[2].Skip(131));
            // The closing block is block 0 with an all-zero body and zero check bytes, which ends
            // a YModem batch.
            Assert.Equal(new byte[] { 1, 0, 255 }.Concat(new byte[130]), packets[3]);
            // With type 1 the first data block starts with 2 and is 1029 bytes long: 3 + 1024 + 2.
            Assert.Equal(new byte[] { 2, 1, 254 }, PacketBuilder.BuildFromFile(data, "a.bin", 1)[1].Buffer.Take(3));
            Assert.Equal(1029, PacketBuilder.BuildFromFile(data, "a.bin", 1)[1].Buffer.Length);
        }
    }
}
