/*
 * Holds types shared across the program: a struct describing a table export, delegates that pass
 * messages and data tables between parts of the program, and structs that mirror a native CAN
 * interface library's layouts for interop. C# structs default to sequential layout, so the field
 * order and sizes of the VCI structs must match the native side exactly.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RenteTro
{
    /// <summary>
    /// 相关结构体
    /// </summary>
    public struct Exportinfo
    {
        public string Topath;                             // 导出表数据保存的地方
        public DataGridView DataSource;                   // 数据来源
    }

    public delegate void MessageBoxHandler();                    // 消息提示框

    public delegate void SendCommInforMessage(string msg);       // 发送通信信息

    public delegate void SendCommParamMessage(string msg);       // 发送通信信息

    public delegate void SendOldDataMessage(DataTable dt);       // 发送老数据

    public delegate void SendOldAlarmMessage(DataTable dt);      // 发送老报警数据

    /// <summary>
    /// 官方提供调用库函数方法使用的结构体
    /// </summary>
    public struct VCI_BOARD_INFO
    {
	    public UInt16	hw_Version;                  // 硬件版本 
	    public UInt16	fw_Version;                 // 固件版本
	    public UInt16	dr_Version;                 // 驱动程序版本
	    public UInt16	in_Version;                 // 接口库版本
	    public UInt16	irq_Num;                 // 中断通道号
	    public byte		can_Num;                   // 有几路CAN通道
        /// <summary>
        /// SizeConst fixes the length of each inline array in the marshalled struct (20, 40 and 4
        /// bytes here), so the native layout receives exactly these lengths.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] str_Serial_Num;          // 此板卡的序列号
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] str_hw_Type;               // 硬件类型	
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Reserved;                  // 系统保留
    }

    /// <summary>
    /// CAN对象
    /// </summary>
    public unsafe struct VCI_CAN_OBJ
    {
	    public uint    ID;              // 报文帧ID
	    /// <summary>
	    /// With units of 0.1 ms, a TimeStamp of 10000 means one second.
	    /// </summary>
	    public uint    TimeStamp;       // 接收时表示时间标识，发送时表示帧等待发送时间,单位0.1ms
	    public byte    TimeFlag;        // 是否使用时间标识 1-使用
	    public byte    SendType;        // 发送方式 0-正常发送，1-单次发送
	    public byte    RemoteFlag;      // 是否是远程帧 1-是
	    public byte    ExternFlag;      // 是否是扩展帧 1-扩展帧（29位ID）
	    /// <summary>
	    /// DataLen bounds how many of the 8 Data bytes are meaningful, so reads should stop at it.
	    /// </summary>
	    public byte    DataLen;         // 数据长度（<=8）
	    /// <summary>
	    /// Fixed buffers keep the bytes inline in the struct, which is why the struct is unsafe and
	    /// can be copied to native memory as is.
	    /// </summary>
	    public fixed byte Data[8];         // 报文数据
	    public fixed byte Reserved[3];     // 保留
    }

    public struct VCI_INIT_CONFIG
    {
        public UInt32 AccCode; // 本机ID
        public UInt32 AccMask;
        public UInt32 Reserved;
        public byte   Filter;
        public byte Timing0;   // 设置的波特率寄存器值
        public byte Timing1;   // 设置的波特率寄存器值
        public byte Mode;
    }

    public struct VCI_BOARD_INFO1
    {
        public ushort hw_Version;
        public ushort fw_Version;
        public ushort dr_Version;
        public ushort in_Version;
        public ushort irq_Num;
        public byte can_Num;
        public byte Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] str_Serial_Num;   // 20->8
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] str_hw_Type;     // 40->16
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] str_Usb_Serial;  // 新增16个字符
    }
}
