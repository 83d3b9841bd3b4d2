// Stand-in for the maker's IrDA device search (IrDAComm). IrDA hardware and its stack don't exist
// on these machines, so the search always finds no device.
using System.Collections.Generic;

namespace IrDAComm
{
    public class RkIrDAComm
    {
        public RkIrDAComm(int bufferSize)
        {
        }

        public List<IrDADeviceInfo> GetForDeviceList(string filter)
        {
            return new List<IrDADeviceInfo>();
        }
    }

    public class IrDADeviceInfo
    {
        public byte[] DeviceAddress { get; set; }
    }
}
