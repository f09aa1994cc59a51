using System.Text;
using ComTest;

namespace EvteBex_BMS.SerialAssist
{
    /// <summary>
    /// 通信帧：0x7E | 地址 | 命令 | 长度 | 数据 | 0x0D
    /// The length byte is the whole frame's length, so a reply passes C_ComPort's length rule,
    /// and 0x7E ... 0x0D passes the BWP-JZBJ rule. The data is ASCII text.
    /// </summary>
    public static class BmsFrame
    {
        public static byte[] Build(byte cmd, string data)
        {
            byte[] text = Encoding.ASCII.GetBytes(data);
            byte[] frame = new byte[text.Length + 5];
            frame[0] = 0x7E;
            frame[1] = CSP_Monitor2.GloableValue.commAddrNum;
            frame[2] = cmd;
            frame[3] = (byte)frame.Length;
            text.CopyTo(frame, 4);
            frame[frame.Length - 1] = 0x0D;
            return frame;
        }

        /// <summary>
        /// 发送一帧命令；应答由 C_ComPort 放入 iBytes
        /// </summary>
        public static void Send(byte cmd, string data)
        {
            byte[] frame = Build(cmd, data);
            C_ComPort.ComSend(frame, 0, frame.Length);
        }

        /// <summary>
        /// 应答帧的数据文本
        /// </summary>
        public static string Data(byte[] reply)
        {
            return Encoding.ASCII.GetString(reply, 4, reply.Length - 5);
        }
    }
}
