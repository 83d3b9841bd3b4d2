// Replacement of the maker's S-record library (Mot2Bin), which can't be had: it reads the
// S1, S2 and S3 records of a Motorola S-record (.mot) file into the image of one address range
// and hands the image out in blocks. Only the members that FormMain calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Mot2Bin
{
    public class Mot2BinLibrary
    {
        /// <summary>
        /// The bytes from the analysed top address up to the highest one that the file holds
        /// below the break address; gaps and block fill are 0xFF.
        /// </summary>
        byte[] m_Image = new byte[0];
        ulong m_TopAddress;
        int m_ReadPos;

        /// <summary>
        /// Reads motFile and keeps the data bytes in [topAddress, breakAddress). With fillBlock the
        /// image is rounded up to whole blocks of blockSize, never past breakAddress. A record with
        /// a wrong byte count or checksum throws with its line number.
        /// </summary>
        public void Analyze(string motFile, ulong topAddress, ulong breakAddress, int blockSize, bool fillBlock)
        {
            List<ulong> addresses = new List<ulong>();
            List<byte[]> records = new List<byte[]>();
            // 範囲内で最も高いアドレスの次
            ulong end = topAddress;
            string[] lines = File.ReadAllLines(motFile);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                byte[] bytes = ParseRecord(line, i + 1);

                // S1, S2, S3: 2, 3 or 4 address bytes. S0, S5 and S7 to S9 hold no data.
                int addressSize = line[1] - '0' + 1;
                if (addressSize < 2 || addressSize > 4)
                {
                    continue;
                }
                if (bytes.Length < addressSize + 2)
                {
                    throw RecordError(i + 1);
                }
                ulong address = 0;
                for (int k = 1; k <= addressSize; k++)
                {
                    address = (address << 8) | bytes[k];
                }
                addresses.Add(address);
                // 件数、アドレス、チェックサムを除いたデータ部
                byte[] data = new byte[bytes.Length - addressSize - 2];
                Array.Copy(bytes, addressSize + 1, data, 0, data.Length);
                records.Add(data);
                for (ulong a = address; a < address + (ulong)data.Length; a++)
                {
                    if (a >= topAddress && a < breakAddress && a >= end)
                    {
                        end = a + 1;
                    }
                }
            }

            ulong length = end - topAddress;
            if (fillBlock)
            {
                length = Math.Min((length + (ulong)blockSize - 1) / (ulong)blockSize * (ulong)blockSize, breakAddress - topAddress);
            }

            m_Image = new byte[length];
            for (int i = 0; i < m_Image.Length; i++)
            {
                m_Image[i] = 0xFF;
            }
            for (int r = 0; r < records.Count; r++)
            {
                for (int k = 0; k < records[r].Length; k++)
                {
                    ulong address = addresses[r] + (ulong)k;
                    if (address >= topAddress && address < breakAddress)
                    {
                        m_Image[address - topAddress] = records[r][k];
                    }
                }
            }
            m_TopAddress = topAddress;
            m_ReadPos = 0;
        }

        /// <summary>
        /// The number of image bytes that lie in [topAddress, breakAddress); 0 when none do.
        /// </summary>
        public ulong GetDataLength(ulong topAddress, ulong breakAddress)
        {
            ulong start = Math.Max(topAddress, m_TopAddress);
            ulong end = Math.Min(breakAddress, m_TopAddress + (ulong)m_Image.Length);
            return end > start ? end - start : 0;
        }

        /// <summary>
        /// The 16-bit sum of the image's bytes, fill included.
        /// </summary>
        public ushort GetChkSumValue()
        {
            ushort sum = 0;
            foreach (byte b in m_Image)
            {
                sum += b;
            }
            return sum;
        }

        /// <summary>
        /// The next size bytes of the image; 0xFF past its end.
        /// </summary>
        public byte[] Read(int size)
        {
            byte[] block = new byte[size];
            for (int i = 0; i < size; i++, m_ReadPos++)
            {
                block[i] = m_ReadPos < m_Image.Length ? m_Image[m_ReadPos] : (byte)0xFF;
            }
            return block;
        }

        public bool EndOfData()
        {
            return m_ReadPos >= m_Image.Length;
        }

        /// <summary>
        /// "S", the type digit, then hex bytes: the count, the address, the data and the checksum.
        /// The count must match the bytes that follow it, and the checksum is the ones' complement
        /// of the low byte of the sum of all the others.
        /// </summary>
        private static byte[] ParseRecord(string line, int lineNo)
        {
            bool ok = line.Length >= 6 && line.Length % 2 == 0 && line[0] == 'S';
            byte[] bytes = new byte[ok ? line.Length / 2 - 1 : 0];
            for (int i = 0; ok && i < bytes.Length; i++)
            {
                ok = byte.TryParse(line.Substring(2 + i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out bytes[i]);
            }
            int sum = 0;
            foreach (byte b in bytes)
            {
                sum += b;
            }
            if (!ok || bytes[0] != bytes.Length - 1 || (sum & 0xFF) != 0xFF)
            {
                throw RecordError(lineNo);
            }
            return bytes;
        }

        private static FormatException RecordError(int lineNo)
        {
            return new FormatException(string.Format("S-record error in line {0}", lineNo));
        }
    }
}
