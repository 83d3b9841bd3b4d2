using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IrDAComm;
using Xunit;

namespace GX6100_Program_Loader.Tests
{
    /// <summary>
    /// What the form does, each run against its own target-unit stand-in.
    /// </summary>
    public class FormMainTests
    {
        /// <summary>
        /// AreaB goes to 0x70010, 16 bytes past the start of its area at 0x70000, so its expected
        /// image is built with an offset of 16, the gap that Mot2BinLibrary fills with 0xFF.
        /// </summary>
        static readonly byte[] Boot = SRecords.Data(40, 3), Main = SRecords.Data(300, 7), AreaA = SRecords.Data(20, 5), AreaB = SRecords.Data(8, 9), Sub = SRecords.Data(300, 13);
        const string Completed = "Success: Transfer Completed";

        /// <summary>
        /// Records of at most 100 data bytes.
        /// </summary>
        static IEnumerable<string> Records(int type, uint address, byte[] data)
        {
            // Each record starts 100 bytes past the one before, and Take lets the last one be
            // shorter: 300 bytes give records at address, address + 100 and address + 200. Empty
            // data gives no record.
            for (int i = 0; i < data.Length; i += 100)
            {
                yield return SRecords.Record(type, address + (uint)i, data.Skip(i).Take(100).ToArray());
            }
        }

        /// <summary>
        /// A .mot with data in the boot loader, main and both updater areas.
        /// </summary>
        static string WriteMainMot(string dir)
        {
            string path = Path.Combine(dir, "main.mot");
            // S1, S2 and S3 records carry 2-, 3- and 4-byte addresses, so every address width of
            // Mot2BinLibrary is read. Against the seeded INI, boot lies below BREAK_ADDRESS_BOOT
            // 0x8000, main from TOP_ADDRESS 0x8000 below BREAK_ADDRESS 0x60000, AreaA from 0x60000
            // below BREAK_ADDRESS_A 0x70000, and AreaB below BREAK_ADDRESS_B 0x80000.
            File.WriteAllLines(path, Records(1, 0x0000, Boot).Concat(Records(2, 0x8000, Main)).Concat(Records(3, 0x60000, AreaA)).Concat(Records(3, 0x70010, AreaB)));
            return path;
        }

        /// <summary>
        /// The day's log file, which the program keeps open.
        /// </summary>
        static string ReadLog()
        {
            // The log's file name is known only through BaseAppLog's private writer, so it is
            // taken from there.
            StreamWriter writer = (StreamWriter)typeof(BaseAppLog).GetField("m_Writer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string log = ((FileStream)writer.BaseStream).Name;
            Assert.EndsWith("." + DateTime.Now.ToString("yyyyMMdd") + ".log", log);
            // BaseAppLog keeps the file open for writing with FileShare.ReadWrite; a reader that
            // did not share write access could not open it.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        static List<string> Areas(Loader loader)
        {
            // A line reads like "AREA 94 load=00001000 length=00000200": Substring(13, 8) is the
            // load address and Substring(0, 37) is everything up to the end of the length.
            return loader.Unit.Where(line => line.StartsWith("AREA")).ToList();
        }

        [Fact]
        public void StartSeedsTheIniAndRestoresTheSavedPortAndPath()
        {
            using (Loader loader = new Loader())
            {
                // a second port, so that the saved one is not the first listed
                Process other = Loader.StartUnit("/dev/ttyS92", "", new List<string>());
                FormMain form = loader.Start();
                Assert.EndsWith("(Pno.07375)", form.Text);
                // The list must hold exactly the system's ports, in the same order.
                Assert.Equal(SerialPort.GetPortNames(), loader.Get<ComboBox>("cbxPort").Items.Cast<string>());
                IniFile ini = new IniFile(loader.IniPath);
                // Each entry is "section key value". The INI keys differ from the Settings names
                // (BAUD_RATE for COMM_BAUDRATE), while the values are the Settings defaults.
                string[] seeded = {
                    "COMM COMM_METHOD Sirial", "COMM BAUD_RATE 38400", "COMM PARITY None", "COMM CYCLE_TIME 10",
                    "MAIN BASE_ADDRESS 00000000", "MAIN TOP_ADDRESS 00008000", "MAIN BREAK_ADDRESS 00060000",
                    "MAIN BREAK_ADDRESS_A 00070000", "MAIN BREAK_ADDRESS_B 00080000", "MAIN BOOT_ADDRESS_1 00080000",
                    "MAIN BOOT_ADDRESS_0 00000000", "MAIN BREAK_ADDRESS_BOOT 00008000", "MAIN TRANSFER_DATA_SIZE 256",
                    "SUB TOP_ADDRESS 00001000", "SUB BREAK_ADDRESS 00008000", "SUB TRANSFER_DATA_SIZE 256" };
                foreach (string entry in seeded)
                {
                    string[] part = entry.Split(' ');
                    // "NA" makes a missing key fail here instead of passing as an empty value.
                    Assert.Equal(part[2], ini.GetValue(part[0], part[1], "NA"));
                }
                // Exactly 16 key lines means that starting wrote only the seeded keys: no PORT or
                // ROM_FILE yet, and no MODEL_NAME.
                Assert.Equal(16, File.ReadAllLines(loader.IniPath).Count(line => line.Contains("=")));

                // the port choice and SELECT are saved
                ComboBox ports = loader.Get<ComboBox>("cbxPort");
                string port = (string)ports.Items[ports.Items.Count - 1];
                ports.SelectedItem = port;
                loader.Select = WriteMainMot(loader.Dir);
                loader.Click("btnSFile");
                // By now the chosen port is saved under COMM, and the selected file under MAIN as
                // a full path.
                Assert.Equal(port, ini["COMM", "PORT"]);
                Assert.Equal(Path.Combine(loader.Dir, "main.mot"), ini["MAIN", "ROM_FILE"]);

                form.Close();
                form.Dispose();
                // A new form reads both back from the INI.
                loader.Start();
                Assert.Equal(port, loader.Get<ComboBox>("cbxPort").Text);
                Assert.Equal(Path.Combine(loader.Dir, "main.mot"), loader.Get<TextBox>("tbxSFile").Text);
                Loader.StopUnit(other, "/dev/ttyS92");
            }
        }

        [Fact]
        public void OpenGoesOnlineWithTheIniParityAndCloseReturnsToReady()
        {
            using (Loader loader = new Loader())
            {
                // Written before the form starts, so the connection is built with this parity;
                // RKComm parses the text without regard to letter case into Parity.Even.
                new IniFile(loader.IniPath)["COMM", "PARITY"] = "Even";
                loader.Online();
                Assert.Equal(" ON Line...", loader.Status);
                object comm = loader.Get<object>("m_Comm");
                SerialPort port = (SerialPort)comm.GetType().GetField("m_Port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(comm);
                Assert.Equal(Parity.Even, port.Parity);

                loader.Click("btnClose");
                Assert.Equal(" Ready...", loader.Status);
                // a tick that is still sending when Close is handled must not fail
                loader.Form.SndRkComm(FormMain.RK_Cmd.cmd_RCR, string.Empty);
                Assert.True(loader.Get<Button>("btnOpen").Enabled);
                Assert.False(loader.Get<Button>("btnGO").Enabled);

                // a port that appears while online is listed, closes the session and keeps the chosen port
                loader.Online();
                Process other = Loader.StartUnit("/dev/ttyS92", "", new List<string>());
                try
                {
                    // The port list is refreshed while online, and the new port appears in it.
                    Loader.WaitFor(() => loader.Get<ComboBox>("cbxPort").Items.Contains("/dev/ttyS92"));
                    Assert.Equal(Loader.Port, loader.Get<ComboBox>("cbxPort").Text);
                    Assert.Equal(Loader.Port, new IniFile(loader.IniPath)["COMM", "PORT"]);
                    // For 3.5 s of pumped messages, which lets the form's timers run, the status
                    // must stay Ready: the session closed by the new port is not reopened by the
                    // form itself.
                    DateTime until = DateTime.Now.AddSeconds(3.5);
                    while (DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Assert.Equal(" Ready...", loader.Status);
                        Thread.Sleep(20);
                    }
                    loader.Online();
                    Assert.Equal(" ON Line...", loader.Status);
                }
                finally
                {
                    // Stops the extra unit even when an assertion above fails.
                    Loader.StopUnit(other, "/dev/ttyS92");
                }
            }
        }

        [Fact]
        public void LockedUnitKeepsGoOff()
        {
            using (Loader loader = new Loader("--locked"))
            {
                loader.Start();
                loader.Get<ComboBox>("cbxPort").SelectedItem = Loader.Port;
                loader.Click("btnOpen");
                // The status is polled until the unit's answer to the locked option has arrived.
                Loader.WaitFor(() => loader.Status == " Rewriting prohibited !!!");
                Assert.False(loader.Get<Button>("btnGO").Enabled);
            }
        }

        /// <summary>
        /// From normal mode: into update mode, the main area, the other updater area (B, as the
        /// unit runs A), the current one, the boot loader at BOOT_ADDRESS_1, back to normal.
        /// </summary>
        [Fact]
        public void MainGoWritesEveryAreaAndReturnsTheUnitToNormal()
        {
            using (Loader loader = new Loader())
            {
                loader.Online();
                // Only log text written after this length is searched, so lines from going online
                // can't satisfy the later check.
                int logged = ReadLog().Length;
                loader.Get<TextBox>("tbxSFile").Text = WriteMainMot(loader.Dir);
                loader.Click("btnGO");

                Assert.Equal(new[] { Completed }, loader.Boxes);
                Assert.Contains("00 WU,W 1", loader.Unit);
                // The order of the writes: main at 0x8000, area B at 0x70000, area A at 0x60000,
                // then the boot loader at BOOT_ADDRESS_1 0x80000.
                Assert.Equal(new[] { "00008000", "00070000", "00060000", "00080000" }, Areas(loader).Select(line => line.Substring(13, 8)));
                Assert.All(Areas(loader), line => Assert.EndsWith(" match", line));
                // Image is given 512 for main and 256 for the other areas, whole multiples of the
                // seeded 256-byte TRANSFER_DATA_SIZE.
                Assert.Equal(SRecords.Image(512, 0, Main), File.ReadAllBytes(Path.Combine(loader.Dir, "92_00008000.bin")));
                Assert.Equal(SRecords.Image(256, 16, AreaB), File.ReadAllBytes(Path.Combine(loader.Dir, "92_00070000.bin")));
                Assert.Equal(SRecords.Image(256, 0, AreaA), File.ReadAllBytes(Path.Combine(loader.Dir, "92_00060000.bin")));
                Assert.Equal(SRecords.Image(256, 0, Boot), File.ReadAllBytes(Path.Combine(loader.Dir, "92_00080000.bin")));
                Assert.Equal("MODE main 0", loader.Unit.Last(line => line.StartsWith("MODE")));
                // ConvertRecvText logs byte 0x02 as <STX>; 00000100 is 256, the length of the boot
                // loader's image.
                Assert.Contains("Send <STX>000092,S,00080000,00000100,", ReadLog().Substring(logged));
            }
        }

        [Fact]
        public void MainGoLeavesTheBootLoaderOutWhenUnchecked()
        {
            using (Loader loader = new Loader("--mode 1"))
            {
                loader.Online();
                loader.Get<TextBox>("tbxSFile").Text = WriteMainMot(loader.Dir);
                // With the boot loader left out, only the three areas are written and the "00 WU,W
                // 1" line of the full run is missing.
                loader.Get<CheckBox>("chkBoot").Checked = false;
                loader.Click("btnGO");

                Assert.Equal(new[] { Completed }, loader.Boxes);
                Assert.DoesNotContain("00 WU,W 1", loader.Unit);
                Assert.Equal(new[] { "00008000", "00070000", "00060000" }, Areas(loader).Select(line => line.Substring(13, 8)));
            }
        }

        [Fact]
        public void SwitchingSidesRestoresEachPathAndSubGoSendsHexBlocks()
        {
            using (Loader loader = new Loader())
            {
                string sub = Path.Combine(loader.Dir, "sub.mot");
                File.WriteAllLines(sub, Records(1, 0x1000, Sub));
                IniFile ini = new IniFile(loader.IniPath);
                // ROM_FILE is kept per side: a relative path for MAIN and a full one for SUB, each
                // shown as written.
                ini["MAIN", "ROM_FILE"] = "main.mot";
                ini["SUB", "ROM_FILE"] = sub;

                loader.Start();
                Assert.Equal("main.mot", loader.Get<TextBox>("tbxSFile").Text);
                loader.Click("rdoSub");
                Assert.Equal(sub, loader.Get<TextBox>("tbxSFile").Text);
                Assert.False(loader.Get<CheckBox>("chkMain").Checked);
                loader.Online();
                loader.Click("btnGO");

                Assert.Equal(new[] { Completed }, loader.Boxes);
                // 0x200 in the AREA line and the 512 bytes here are the same length.
                Assert.Contains("01 94,W 00001000 (512 bytes)", loader.Unit);
                Assert.Equal(new[] { "AREA 94 load=00001000 length=00000200" }, Areas(loader).Select(line => line.Substring(0, 37)));
                Assert.EndsWith(" match", Areas(loader)[0]);
                Assert.Equal(SRecords.Image(512, 0, Sub), File.ReadAllBytes(Path.Combine(loader.Dir, "94_00001000.bin")));
                Assert.Equal("MODE sub 0", loader.Unit.Last(line => line.StartsWith("MODE")));

                loader.Click("rdoMain");
                Assert.Equal("main.mot", loader.Get<TextBox>("tbxSFile").Text);
                Assert.True(loader.Get<CheckBox>("chkMain").Checked);
            }
        }

        [Fact]
        public void GoWithoutAnSFileOrWithABadRecordShowsItsError()
        {
            using (Loader loader = new Loader("--mode 1"))
            {
                const string notFound = "Transmit error: S file is not specified or does not exist in the folder";
                loader.Online();
                loader.Get<TextBox>("tbxSFile").Text = "";
                loader.Click("btnGO");
                loader.Online();
                loader.Get<TextBox>("tbxSFile").Text = Path.Combine(loader.Dir, "missing.mot");
                loader.Click("btnGO");
                // An empty path and a missing file give the same message.
                Assert.Equal(new[] { notFound, notFound }, loader.Boxes);
                // Neither failure reaches the unit's "00 W0,R " step.
                Assert.DoesNotContain("00 W0,R ", loader.Unit);

                // a wrong checksum in line 2
                string bad = Path.Combine(loader.Dir, "bad.mot");
                File.WriteAllLines(bad, new[] { SRecords.Record(2, 0x8000, Main.Take(16).ToArray()), "S1050000010200" });
                loader.Online();
                loader.Get<TextBox>("tbxSFile").Text = bad;
                loader.Click("btnGO");
                // The third message box, after the two not-found ones, shows "Error: " and the
                // message of RecordError.
                Assert.Equal("Error: S-record error in line 2", loader.Boxes[2]);
            }
        }

        [Fact]
        public void UnknownUpdaterAreaStopsTheRun()
        {
            using (Loader loader = new Loader("--mode 1 --updater 00050000"))
            {
                loader.Online();
                loader.Get<TextBox>("tbxSFile").Text = WriteMainMot(loader.Dir);
                loader.Click("btnGO");

                // 0x50000 is neither area A (0x60000) nor area B (0x70000), so the run stops after
                // the main area.
                Assert.Equal(new[] { "Transmit error:  Updater Address Error !!!" }, loader.Boxes);
                Assert.Equal(new[] { "00008000" }, Areas(loader).Select(line => line.Substring(13, 8)));
            }
        }

        [Fact]
        public void UnansweredCommandTimesOutAndIsLogged()
        {
            using (Loader loader = new Loader("--mode 1 --ignore 92,R"))
            {
                loader.Online();
                int logged = ReadLog().Length;
                loader.Get<TextBox>("tbxSFile").Text = WriteMainMot(loader.Dir);
                loader.Click("btnGO");

                // The unit leaves "92,R" unanswered, so the run ends with a timeout, which the log
                // records too.
                Assert.Equal(new[] { "Transmit error: No response (Timeout)" }, loader.Boxes);
                Assert.Contains("No response (Timeout)", ReadLog().Substring(logged));
            }
        }
    }
}
