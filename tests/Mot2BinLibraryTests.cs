using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mot2Bin;
using Xunit;

namespace GX6100_Program_Loader.Tests
{
    public class Mot2BinLibraryTests
    {
        /// <summary>
        /// The calls in the order of Transfer_FwUpdateStart and Transfer_FwUpdateData.
        /// </summary>
        [Fact]
        public void AnalyzeKeepsTheRangeFillsGapsAndRoundsToBlocks()
        {
            byte[] low = SRecords.Data(10, 3), high = SRecords.Data(4, 5), past = SRecords.Data(4, 11);
            string mot = Path.GetTempFileName();
            File.WriteAllLines(mot, new[] {
                "S00600004844521B",
                SRecords.Record(1, 0x0FF8, SRecords.Data(8, 1)),
                SRecords.Record(2, 0x1000, low),
                SRecords.Record(3, 0x1020, high),
                SRecords.Record(3, 0x1030, past),
                "S70500000000FA" });
            byte[] image = SRecords.Image(64, 0, low);
            Array.Copy(high, 0, image, 0x20, high.Length);
            Array.Copy(past, 0, image, 0x30, past.Length);
            Mot2BinLibrary rom = new Mot2BinLibrary();

            // [0x1000, 0x2000): the record below top is left out, 0x34 bytes round up to 4 blocks
            rom.Analyze(mot, 0x1000, 0x2000, 16, true);
            Assert.Equal(64UL, rom.GetDataLength(0x1000, 0x2000));
            Assert.Equal((ushort)image.Sum(b => b), rom.GetChkSumValue());
            List<byte> read = new List<byte>();
            while (!rom.EndOfData())
            {
                read.AddRange(rom.Read(16));
            }
            Assert.Equal(image, read);

            // a break at 0x1028 leaves the last record out and clips the rounding; 0xFF past the end
            rom.Analyze(mot, 0x1000, 0x1028, 16, true);
            Assert.Equal(0x28UL, rom.GetDataLength(0x1000, 0x1028));
            Assert.Equal(image.Take(0x30), rom.Read(0x30));
            Assert.True(rom.EndOfData());

            // 448 bytes of fill make the 16-bit sum wrap
            rom.Analyze(mot, 0x1000, 0x2000, 512, true);
            Assert.Equal((ushort)(image.Sum(b => b) + 448 * 0xFF), rom.GetChkSumValue());

            rom.Analyze(mot, 0x3000, 0x4000, 16, true);
            Assert.Equal(0UL, rom.GetDataLength(0x3000, 0x4000));
            Assert.True(rom.EndOfData());
        }
    }
}
