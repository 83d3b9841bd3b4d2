// Replacement of the maker's communication library (IrDAComm), which can't be had: the
// transport kinds, the control codes of the frames and the event data of RKComm.
using System;

namespace IrDAComm
{
    public enum CommType { Serial, IrDA, TcpIp };

    /// <summary>
    /// The control bytes that frame every command and reply.
    /// </summary>
    public enum StControlCode : byte { STX = 0x02, ETX = 0x03, EOT = 0x04, NAK = 0x15 };

    public class CommEventArgs : EventArgs
    {
        public CommEventArgs(byte[] receiveArray)
        {
            ReceiveArray = receiveArray;
        }

        /// <summary>
        /// The bytes that arrived, for OnComm; null for the other events.
        /// </summary>
        public byte[] ReceiveArray { get; private set; }
    }
}
