/*
 * Turns a whole file into the ordered YModem packets a sender writes one by one. BuildFromFile
 * slices the header and the data into blocks. Build frames each block with its start byte, block
 * number, the number's complement and a CRC. Crc16 computes that checksum over the payload alone.
 * No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FirmwareUpdated.Protocol.YModem
{
    public class Packet
    {
        public Packet(byte[] buffer)
        {
            Buffer = buffer;
        }

        public byte[] Buffer { get; }
    }

    /// <summary>
    /// Builds a file's YModem packets: [0] the header block 0 (file name, NUL, size in decimal,
    /// NUL, zero-padded), [1..n-2] the data blocks, [n-1] the empty block 0 that ends the batch.
    /// Device type 1 takes 1024-byte blocks, the others 128-byte blocks.
    /// </summary>
    public static class PacketBuilder
    {
        private const byte Soh = 0x01;
        private const byte Stx = 0x02;
        private const byte Padding = 0x1A;

        public static IList<Packet> BuildFromFile(byte[] data, string fileName, int deviceType)
        {
            var blockSize = deviceType == 1 ? 1024 : 128;
            var header = Encoding.ASCII.GetBytes(fileName + "\0" + data.Length + "\0");
            var packets = new List<Packet> { Build(0, header, blockSize, 0) };
            // For 2500 bytes and device type 1, offsets 0, 1024 and 2048 give blocks 1 to 3, the
            // last holding 452 bytes plus 572 bytes of 0x1A; with the header and end block the
            // list has 5 packets. An empty file gives only those two.
            for (int offset = 0, number = 1; offset < data.Length; offset += blockSize, number++)
            {
                var block = new byte[Math.Min(blockSize, data.Length - offset)];
                Array.Copy(data, offset, block, 0, block.Length);
                packets.Add(Build(number, block, blockSize, Padding));
            }
            // The end block is always 128 bytes and SOH-started, whatever the device type.
            packets.Add(Build(0, new byte[0], 128, 0));
            return packets;
        }

        private static Packet Build(int number, byte[] content, int blockSize, byte padding)
        {
            var buffer = new byte[3 + blockSize + 2];
            buffer[0] = blockSize == 1024 ? Stx : Soh;
            // The number is cast to byte, so it wraps and block 256 is sent as 0. The next byte
            // holds its ones' complement, 0xFE for block 1.
            buffer[1] = (byte) number;
            buffer[2] = (byte) ~number;
            for (var i = 0; i < blockSize; i++)
                buffer[3 + i] = i < content.Length ? content[i] : padding;
            // The CRC covers only the blockSize payload bytes, not the three head bytes, and is
            // stored high byte first, so each packet is 133 or 1029 bytes long.
            var crc = Crc16(buffer, 3, blockSize);
            buffer[3 + blockSize] = (byte) (crc >> 8);
            buffer[4 + blockSize] = (byte) crc;
            return new Packet(buffer);
        }

        /// <summary>CRC-16/XMODEM: polynomial 0x1021, initial value 0.</summary>
        private static ushort Crc16(byte[] bytes, int offset, int count)
        {
            ushort crc = 0;
            for (var i = offset; i < offset + count; i++)
            {
                crc ^= (ushort) (bytes[i] << 8);
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort) ((crc << 1) ^ 0x1021) : (ushort) (crc << 1);
            }
            return crc;
        }
    }
}
