/*
 * Checks that IniFile answers a missing key or section with the caller's default or an empty
 * string, and that each assignment reaches the file at once. A replaced key keeps its place, and
 * the other keys and sections stay in the order they were first written.
 */
using System;
using System.IO;
using Xunit;

namespace GX6100_Program_Loader.Tests
{
    public class IniFileTests
    {
        /// <summary>
        /// A new random file name means each test starts with no file on disk.
        /// </summary>
        static string NewPath()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
        }

        [Fact]
        public void MissingKeysGiveTheDefaultOrEmpty()
        {
            IniFile ini = new IniFile(NewPath());
            Assert.Equal("NA", ini.GetValue("COMM", "PORT", "NA"));
            // The indexer gives "" where GetValue gives the caller's default.
            Assert.Equal("", ini["COMM", "PORT"]);

            ini["COMM", "BAUD_RATE"] = "9600";
            Assert.Equal("NA", ini.GetValue("COMM", "PORT", "NA"));
            // A key set in COMM is not found under MAIN.
            Assert.Equal("", ini["MAIN", "BAUD_RATE"]);
        }

        [Fact]
        public void SettingWritesAtOnceAndKeepsTheOtherKeysAndSections()
        {
            string path = NewPath();
            IniFile ini = new IniFile(path);
            ini["MAIN", "ROM_FILE"] = "a.mot";
            ini["SUB", "ROM_FILE"] = "b.mot";
            ini["MAIN", "TOP_ADDRESS"] = "00008000";
            ini["MAIN", "ROM_FILE"] = "c.mot";

            // A second IniFile reads what the first one wrote, with no save call between them.
            IniFile again = new IniFile(path);
            Assert.Equal("c.mot", again["MAIN", "ROM_FILE"]);
            Assert.Equal("b.mot", again["SUB", "ROM_FILE"]);
            // ROM_FILE keeps its slot ahead of the later TOP_ADDRESS, and the file has no blank
            // lines.
            Assert.Equal(new[] { "[MAIN]", "ROM_FILE=c.mot", "TOP_ADDRESS=00008000", "[SUB]", "ROM_FILE=b.mot" }, File.ReadAllLines(path));
        }
    }
}
