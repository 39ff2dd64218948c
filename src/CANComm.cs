using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace ModbusRTU
{
    class CANComm
    {
        public CANComm() { }

    }
    /// <summary>
    /// 定义CAN信息帧的数据类型
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VCI_CAN_OBJ
    {
        /// <summary>
        /// 函数功能：初始化
        /// 参数：无
        /// 返回值：无
        /// </summary>
        public void Init()
        {
            // Array fields are null in a new struct, so call Init before marshalling. The sizes
            // must match the SizeConst values 8 and 3.
            Data = new byte[8];
            Reserved = new byte[3];
        }

        /// <summary>
        /// 函数功能：帧ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 函数功能：帧时间标记
        /// </summary>
        public uint TimeStamp;

        /// <summary>
        /// 函数功能：是否使用时间标识
        /// </summary>
        public byte TimeFlag;

        /// <summary>
        /// 函数功能：帧发送形式保留
        /// </summary>
        public byte SendType;

        /// <summary>
        /// 函数功能：帧类型：0-数据帧，1-远程帧
        /// </summary>
        public byte RemoteFlag;

        /// <summary>
        /// 函数功能：帧格式：0-标准帧，1-扩展帧
        /// </summary>
        public byte ExternFlag;

        /// <summary>
        /// 函数功能：帧数据长度
        /// </summary>
        public byte DataLen;
        /// <summary>
        /// 函数功能：数据
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data;

        /// <summary>
        /// 函数功能：系统保留
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Reserved;
    }
}
