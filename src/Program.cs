/*
 * Runs FormMain as the main window of a Windows Forms message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace GX6100_Program_Loader
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
