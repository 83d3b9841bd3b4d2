// Replacement of the maker's communication library (IrDAComm), which can't be had: the base of
// RKComm, which turns frames into the text of the communication log.
using System.Text;

namespace IrDAComm
{
    public class BaseComm
    {
        /// <summary>
        /// The first length bytes as readable text: control codes as &lt;STX&gt;, &lt;ETX&gt;,
        /// &lt;EOT&gt; and &lt;NAK&gt;, other unprintable bytes as two hex digits in brackets.
        /// </summary>
        public static string ConvertRecvText(byte[] data, int length)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                byte b = data[i];
                if (b == (byte)StControlCode.STX || b == (byte)StControlCode.ETX || b == (byte)StControlCode.EOT || b == (byte)StControlCode.NAK)
                {
                    text.Append("<" + (StControlCode)b + ">");
                }
                else if (b < 0x20 || b >= 0x7F)
                {
                    text.Append("[" + b.ToString("X2") + "]");
                }
                else
                {
                    text.Append((char)b);
                }
            }
            return text.ToString();
        }
    }
}
