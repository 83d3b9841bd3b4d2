// Replacement of the maker's communication library (IrDAComm), which can't be had: RKComm, the
// serial line that FormMain opens, with its events and the frame log. Only the serial transport
// is here: the program never reaches TCP, and IrDA has no stack on these machines.
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace IrDAComm
{
    public class RKComm : BaseComm
    {
        SerialPort m_Port;
        CommType m_CommType;
        int m_BufferSize;
        int m_CycleTime;
        volatile bool m_Reading;
        /// <summary>
        /// Keeps Close from closing the port in the middle of a read.
        /// </summary>
        readonly object m_Lock = new object();

        /// <summary>
        /// While set, every frame sent and every one received is written to BaseAppLog.
        /// </summary>
        public bool needLog;

        public event EventHandler<CommEventArgs> OnConnect;
        public event EventHandler<CommEventArgs> OnCannotConnect;
        public event EventHandler<CommEventArgs> OnDisconnect;
        /// <summary>
        /// Raised on the reading thread with the bytes that arrived in one cycle.
        /// </summary>
        public event EventHandler<CommEventArgs> OnComm;

        /// <summary>
        /// commType is the text of getStrCommType. A read takes at most bufferSize bytes, once every
        /// cycleTime ms. ipAddress and tcpPort belong to the TCP transport, which is not here.
        /// </summary>
        public RKComm(string commType, int bufferSize, string portName, int baudRate, string parity, int cycleTime, string ipAddress, int tcpPort)
        {
            foreach (CommType type in Enum.GetValues(typeof(CommType)))
            {
                if (getStrCommType(type) == commType)
                {
                    m_CommType = type;
                }
            }
            m_BufferSize = bufferSize;
            m_CycleTime = cycleTime;
            m_Port = new SerialPort(portName, baudRate, (Parity)Enum.Parse(typeof(Parity), parity, true), 8, StopBits.One);
        }

        public string PortName
        {
            get
            {
                return m_Port.PortName;
            }
            set
            {
                m_Port.PortName = value;
            }
        }

        public CommType CommuType
        {
            get
            {
                return m_CommType;
            }
        }

        public string getStrCommType()
        {
            return getStrCommType(m_CommType);
        }

        /// <summary>
        /// Serial's text is "Sirial", as in Settings and the designer's port list.
        /// </summary>
        public string getStrCommType(CommType type)
        {
            return type == CommType.Serial ? "Sirial" : type.ToString();
        }

        /// <summary>
        /// Opens the port and starts reading, then raises OnConnect; raises OnCannotConnect when
        /// the port can't be opened.
        /// </summary>
        public void Open()
        {
            try
            {
                m_Port.Open();
            }
            catch (Exception)
            {
                Raise(OnCannotConnect, null);
                return;
            }
            m_Reading = true;
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
            Raise(OnConnect, null);
        }

        /// <summary>
        /// IrDA only: a serial line has no device address, and IrDA has no stack here.
        /// </summary>
        public void Connect(byte[] address)
        {
            Raise(OnCannotConnect, null);
        }

        /// <summary>
        /// Stops the reading without waiting for the thread, whose OnComm handlers may be waiting
        /// for the UI thread, then closes the port and raises OnDisconnect.
        /// </summary>
        public void Close()
        {
            lock (m_Lock)
            {
                m_Reading = false;
                m_Port.Close();
            }
            Raise(OnDisconnect, null);
        }

        public void Send(string data)
        {
            Send(Encoding.ASCII.GetBytes(data));
        }

        /// <summary>
        /// Sends nothing once the port is closed: a timer tick of the form can still be sending
        /// when Close is clicked. Logs the frame before writing it, so that its reply is not held
        /// up by the log.
        /// </summary>
        public void Send(byte[] data)
        {
            if (!m_Port.IsOpen)
            {
                return;
            }
            Log("Send", data);
            m_Port.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Mono never raises SerialPort.DataReceived, so the port is read every cycle instead.
        /// </summary>
        private void ReadLoop()
        {
            while (m_Reading)
            {
                Thread.Sleep(m_CycleTime);
                byte[] data = null;
                lock (m_Lock)
                {
                    if (m_Reading && m_Port.BytesToRead > 0)
                    {
                        data = new byte[Math.Min(m_Port.BytesToRead, m_BufferSize)];
                        Array.Resize(ref data, m_Port.Read(data, 0, data.Length));
                    }
                }
                if (data != null)
                {
                    Log("Recv", data);
                    Raise(OnComm, data);
                }
            }
        }

        private void Log(string direction, byte[] data)
        {
            if (needLog)
            {
                BaseAppLog.WriteLine(string.Format("{0} {1} {2}", DateTime.Now.ToString("HH:mm:ss.fff"), direction, ConvertRecvText(data, data.Length)));
            }
        }

        private void Raise(EventHandler<CommEventArgs> handler, byte[] data)
        {
            if (handler != null)
            {
                handler(this, new CommEventArgs(data));
            }
        }
    }
}
