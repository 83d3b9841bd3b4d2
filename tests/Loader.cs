/*
 * Drives the program under test from xunit. A Loader makes a temporary directory and makes it the
 * process's current directory. It starts a python script that serves the fixed port path, collects
 * the script's output lines, and runs a 100 ms timer that answers dialogs. Start or Online then
 * shows FormMain, and reflection reaches its private controls. Dispose undoes these steps. The
 * current directory, Port and Application.OpenForms are shared by the whole process, so the
 * assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GX6100_Program_Loader.Tests
{
    /// <summary>
    /// One run of the program for a test: a fresh working directory, the target-unit stand-in
    /// (stubs/target_unit.py) on its own port, and FormMain shown as Program starts it. Message
    /// boxes are closed and their "caption: text" kept in Boxes; the SELECT dialog picks Select.
    /// </summary>
    sealed class Loader : IDisposable
    {
        /// <summary>
        /// StartUnit waits for this path to exist and StopUnit deletes it, so only one script can
        /// serve it at a time.
        /// </summary>
        public const string Port = "/dev/ttyS91";
        /// <summary>
        /// It is unique per Loader, and Dispose deletes it with everything in it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "loader-test-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// CloseDialogs types this name into the SELECT dialog once and then clears it, so each
        /// value answers one dialog.
        /// </summary>
        public string Select;
        public FormMain Form;
        Process m_Unit;
        readonly List<string> m_Output = new List<string>();
        /// <summary>
        /// A Forms timer ticks on the thread that created it, and only while that thread pumps
        /// messages, as WaitFor does.
        /// </summary>
        readonly System.Windows.Forms.Timer m_Dialogs = new System.Windows.Forms.Timer();

        public Loader(string unitArgs = "")
        {
            Directory.CreateDirectory(Dir);
            // This is set before FormMain exists, so files the program writes by relative path,
            // such as the ini, land in Dir.
            Directory.SetCurrentDirectory(Dir);
            // "--out Dir" is appended after the caller's arguments.
            m_Unit = StartUnit(Port, unitArgs + " --out " + Dir, m_Output);
            m_Dialogs.Interval = 100;
            m_Dialogs.Tick += CloseDialogs;
            m_Dialogs.Start();
        }

        public static Process StartUnit(string port, string args, List<string> output)
        {
            // The script path is resolved four levels up from the test output directory.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/target_unit.py"));
            ProcessStartInfo info = new ProcessStartInfo("python3", script + " " + port + " " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process unit = Process.Start(info);
            // Output arrives on another thread, so this lock pairs with the one in Unit. A null
            // Data marks the end of the stream and is skipped.
            unit.OutputDataReceived += (s, e) => { lock (output) { if (e.Data != null) output.Add(e.Data); } };
            unit.BeginOutputReadLine();
            // The method returns only once the port path exists, so the form can open it
            // afterwards.
            WaitFor(() => File.Exists(port));
            return unit;
        }

        public static void StopUnit(Process unit, string port)
        {
            unit.Kill();
            // The method waits for exit before deleting, so the port file is not removed while the
            // script still holds it.
            unit.WaitForExit();
            File.Delete(port);
        }

        /// <summary>
        /// What the stand-in printed: a line a command, an AREA line an area.
        /// </summary>
        public List<string> Unit
        {
            get
            {
                lock (m_Output)
                {
                    // A copy is returned so callers can enumerate it while more lines arrive.
                    return new List<string>(m_Output);
                }
            }
        }

        public string IniPath
        {
            get
            {
                // the program's product name, which its Application.ProductName gives
                AssemblyProductAttribute product = (AssemblyProductAttribute)typeof(FormMain).Assembly.GetCustomAttribute(typeof(AssemblyProductAttribute));
                return Path.Combine(Dir, product.Product + ".ini");
            }
        }

        public FormMain Start()
        {
            Form = new FormMain();
            Form.Show();
            return Form;
        }

        /// <summary>
        /// Starts the program, opens the stand-in's port and waits until GO is enabled.
        /// </summary>
        public void Online()
        {
            if (Form == null)
            {
                Start();
            }
            Get<ComboBox>("cbxPort").SelectedItem = Port;
            Click("btnOpen");
            // Opening finishes through the message loop, which WaitFor pumps.
            WaitFor(() => Get<Button>("btnGO").Enabled);
        }

        public T Get<T>(string field)
        {
            // A wrong field name makes GetField return null, and this line then throws.
            return (T)typeof(FormMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public string Status
        {
            get
            {
                return Get<ToolStripStatusLabel>("tsslState").Text;
            }
        }

        public void Click(string button)
        {
            // PerformClick is declared separately on RadioButton and Button, not on Control, so
            // the cast depends on the type.
            if (Get<Control>(button) is RadioButton)
            {
                Get<RadioButton>(button).PerformClick();
            }
            else
            {
                Get<Button>(button).PerformClick();
            }
        }

        /// <summary>
        /// Pumps this thread's messages until done is true; fails after 30 s.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime limit = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                // The deadline is checked before each pump, so a condition that is already true
                // never waits.
                Assert.True(DateTime.Now < limit, "timed out");
                // This lets timer ticks, dialogs and form handlers run on the test thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private void CloseDialogs(object sender, EventArgs e)
        {
            // ToList takes a snapshot because Close changes OpenForms during the loop.
            foreach (Form dialog in Application.OpenForms.OfType<Form>().ToList())
            {
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Boxes.Add(dialog.Text + ": " + text.GetValue(dialog));
                    dialog.Close();
                }
                else if (dialog.AcceptButton != null && Select != null)
                {
                    // the SELECT dialog: its file name box is the empty one
                    foreach (Control control in dialog.Controls)
                    {
                        if (control is ComboBox && control.Text == "")
                        {
                            control.Text = Select;
                        }
                    }
                    // The name is cleared before the click, so a later tick does not answer the
                    // same dialog again.
                    Select = null;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            // The timer goes first so no tick runs against a closing form.
            m_Dialogs.Dispose();
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
            }
            StopUnit(m_Unit, Port);
            Directory.Delete(Dir, true);
        }
    }
}
