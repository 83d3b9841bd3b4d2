using System;
using System.Collections.Generic;

namespace GX6100_Program_Loader.Tests
{
    /// <summary>
    /// Builds the S-record files and the expected images of the tests.
    /// </summary>
    static class SRecords
    {
        /// <summary>
        /// An S1, S2 or S3 record: count, 2 to 4 address bytes, data, ones' complement checksum.
        /// </summary>
        public static string Record(int type, uint address, byte[] data)
        {
            List<byte> bytes = new List<byte>();
            bytes.Add((byte)(type + 2 + data.Length));
            for (int i = type; i >= 0; i--)
            {
                bytes.Add((byte)(address >> (8 * i)));
            }
            bytes.AddRange(data);
            int sum = 0;
            foreach (byte b in bytes)
            {
                sum += b;
            }
            return "S" + type + BitConverter.ToString(bytes.ToArray()).Replace("-", "") + ((byte)~sum).ToString("X2");
        }

        /// <summary>
        /// count bytes that run through every value, ETX and EOT among them.
        /// </summary>
        public static byte[] Data(int count, int step)
        {
            byte[] data = new byte[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = (byte)(i * step + 1);
            }
            return data;
        }

        /// <summary>
        /// An image of length bytes, 0xFF but for data at offset.
        /// </summary>
        public static byte[] Image(int length, int offset, byte[] data)
        {
            byte[] image = new byte[length];
            for (int i = 0; i < length; i++)
            {
                image[i] = 0xFF;
            }
            Array.Copy(data, 0, image, offset, data.Length);
            return image;
        }
    }
}
