// Replacement of the maker's communication library (IrDAComm), which can't be had: the
// application's log file, written by RKComm and by FormMain from two threads.
using System.IO;

namespace IrDAComm
{
    public static class BaseAppLog
    {
        static StreamWriter m_Writer;
        static readonly object m_Lock = new object();

        /// <summary>
        /// Creates folder when missing and appends to fileName in it, closing any earlier file.
        /// </summary>
        public static void Open(string folder, string fileName)
        {
            lock (m_Lock)
            {
                if (m_Writer != null)
                {
                    m_Writer.Close();
                }
                Directory.CreateDirectory(folder);
                m_Writer = new StreamWriter(new FileStream(Path.Combine(folder, fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
            }
        }

        public static void WriteLine(string text)
        {
            lock (m_Lock)
            {
                m_Writer.WriteLine(text);
                m_Writer.Flush();
            }
        }
    }
}
