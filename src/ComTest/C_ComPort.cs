/*
 * Wraps one static SerialPort set to 8 data bits, one stop bit and no parity.
 * InitComPort(ComPortInfo) must run before OpenCom, which attaches the receive handler; ComSend
 * clears both buffers and the last frame before writing, and CloseCom discards, closes and drops
 * the port. Replies arrive through the DataReceived handler, which waits a delay chosen from the
 * device type and MainScreen.systime, reads everything buffered and checks it as a frame. A good
 * frame goes to iBytes and zeroes MainScreen.retry2; anything else increments retry2. Open
 * failures and missing ports are reported through ErrMsg, and write failures through a message
 * box.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using EvteBex_BMS;

namespace ComTest
{
    public static class C_ComPort
    {
        /// <summary>
        /// The single shared port. It is null until InitComPort runs and again after a successful
        /// CloseCom.
        /// </summary>
        private static SerialPort aSerialPort = null;
        private static string aErrMsg = "";
        /// <summary>
        /// Saved by the public InitComPort so the private one can rebuild the port with the same
        /// name and speed. The private one dereferences it, so it must not run first.
        /// </summary>
        private static ComPortInfo aComInfo;
        public static int OneGroupSum = 16;
        
        /// <summary>
        /// The last accepted reply frame. ComSend sets it to null and the receive handler replaces
        /// it only with a frame that passes its check, so null after a send means no valid reply
        /// yet.
        /// </summary>
        public static byte[] iBytes;

        /// <summary>
        /// 判断COM口是否已经打开
        /// </summary>
        public static bool IsOpenCom
        {
            get
            {
                if (aSerialPort == null)
                {
                    return false;
                }
                else
                {
                    return aSerialPort.IsOpen;
                }
            }
        }

        /// <summary>
        /// 返回错误信息
        /// </summary>
        public static string ErrMsg
        {
            get
            {
                return aErrMsg;
            }
        }

        /// <summary>
        /// 初始化COM口
        /// </summary>
        /// <param name="ComSet"></param>
        public static void InitComPort(ComPortInfo ComSet)
        {
            aComInfo = ComSet;
            // Replaces aSerialPort without closing an existing port and sets no timeouts, so reads
            // and writes keep the SerialPort default of waiting without limit.
            aSerialPort = new SerialPort();
            aSerialPort.BaudRate = ComSet.PortBaudRate;
            aSerialPort.DataBits = 8;
            aSerialPort.StopBits = StopBits.One;
            aSerialPort.Parity = Parity.None;
            aSerialPort.PortName = ComSet.PortName;
        }

        /// <summary>
        /// 初始化COM口
        /// </summary>
        private static void InitComPort()
        {
            // Unlike the public overload, any existing port is closed and disposed before the new
            // one is made.
            if (aSerialPort != null)
            {
                CloseCom();
            }

            aSerialPort = new SerialPort();
            aSerialPort.BaudRate = aComInfo.PortBaudRate;
            aSerialPort.DataBits = 8;
            aSerialPort.StopBits = StopBits.One;
            aSerialPort.Parity = Parity.None;
            // With these settings, Read and Write throw TimeoutException after 200 ms instead of
            // blocking.
            aSerialPort.ReadTimeout = 200;
            aSerialPort.WriteTimeout = 200;
            aSerialPort.PortName = aComInfo.PortName;
        }

        /// <summary>
        /// 打开COM口
        /// </summary>
        /// <returns>操作是否成功</returns>
        public static bool OpenCom()
        {
            if (aSerialPort == null)
            {
                aErrMsg = "未初始化的COM对象！";
                return false;
            }
            else
            {
                        try
                        {
                            // A handler is added on every call and taken off again when the
                            // open fails. Call OpenCom only once per open SerialPort, or each
                            // frame will be handled several times.
                            // InitComPort() makes a new port, which starts with no handlers.
                            aSerialPort.DataReceived += new SerialDataReceivedEventHandler(aSerialPort_DataReceived);
                            aSerialPort.Open();
                        }
                        catch (Exception myEx)
                        {
                            aSerialPort.DataReceived -= new SerialDataReceivedEventHandler(aSerialPort_DataReceived);
                            // The message is kept for ErrMsg, and the port object stays assigned,
                            // so OpenCom can be called again without calling InitComPort first.
                            aErrMsg = myEx.Message;
                            return false;
                        }
                    return true;
                }
            }

        /// <summary>
        /// 关闭已经打开的COM口
        /// </summary>
        /// <returns>操作是否正确</returns>
        public static bool CloseCom()
        {
            try
            {
                if (aSerialPort != null)
                {
                    // Discard throws if the port is not open, so a port that never opened is
                    // only closed and disposed.
                    if (aSerialPort.IsOpen)
                    {
                        aSerialPort.DiscardInBuffer();
                        aSerialPort.DiscardOutBuffer();
                    }
                    aSerialPort.Close();
                    aSerialPort.Dispose();
                    aSerialPort = null;
                }
            }
            catch (Exception)
            {
                // After a failure, aSerialPort may still refer to the old port object.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 往COM口发送消息
        /// </summary>
        /// <param name="msg">需要发送的字节数组</param>
        /// <param name="offset">偏移量</param>
        /// <param name="count">发送数量</param>
        public static void ComSend(byte[] msg, int offset, int count)
        {
            // Without an open port nothing is sent; ErrMsg tells why.
            if (aSerialPort == null)
            {
                aErrMsg = "未初始化COM对象";
                return;
            }

            if (!aSerialPort.IsOpen)
            {
                aErrMsg = "未打开的COM对象";
                return;
            }

            // Pending input and output are discarded before each write so that bytes of an earlier
            // reply cannot merge with the reply to this message. iBytes is cleared for the same
            // reason.
            aSerialPort.DiscardOutBuffer();
            aSerialPort.DiscardInBuffer();
            iBytes = null;
            try
            {
                aSerialPort.Write(msg, offset, count);
            }
            catch (Exception e)
            {
                // A write failure, such as a timeout on a port built by the private InitComPort,
                // is shown in a message box and is not passed to the caller.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 清空缓冲区
        /// </summary>
        /// <returns>操作是否成功</returns>
        public static bool ClearDataBuffer()
        {
            // With no port, or a closed one, there is nothing to discard, so true is returned.
            if (aSerialPort == null)
            {
                return true;
            }

            if (!aSerialPort.IsOpen)
            {
                return true;
            }

            try
            {
                aSerialPort.DiscardInBuffer();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 串口接受事件
        /// </summary>
        private static void aSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The handler sleeps first so that the whole frame has arrived before BytesToRead is
            // taken. Each loop sleeps 10 ms per step; for example, 0 to 440 in steps of 10 is 45
            // steps, about 450 ms.
            if (CSP_Monitor2.GloableValue.BMS_typeName == "BWP-JZBJ")
            {
                if (MainScreen.systime == 1)
                {
                    for (int i = 0; i < 450; i += 10)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    // systime is reset after one longer wait, so only the first reply after it is
                    // set gets the extra 50 ms. The other branch behaves the same way, with 250 ms
                    // instead of 200.
                    MainScreen.systime = 0;
                }
                else
                {
                    for (int i = 0; i < 400; i += 10)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }
            else if (CSP_Monitor2.GloableValue.BMS_typeName == "BWBM-614" || MainScreen.type == 614)
                for (int i = 0; i < 250; i += 10)
                {
                    System.Threading.Thread.Sleep(10);
                    Application.DoEvents();
                }
            else
            {
                if (MainScreen.systime == 1)
                {
                    for (int i = 0; i < 250; i += 10)
                    {
                        System.Threading.Thread.Sleep(10);
                        Application.DoEvents();
                    }
                    MainScreen.systime = 0;
                }
                else
                {
                    for (int i = 0; i < 200; i += 10)
                    {
                        System.Threading.Thread.Sleep(10);
                        Application.DoEvents();
                    }
                }
            }

            // The port is taken once: the UI may close it, and set aSerialPort to null, while the
            // handler waits above.
            SerialPort port = aSerialPort;
            if (port != null && port.IsOpen)
            {
                Application.DoEvents();
                // Every byte buffered at this moment forms one frame. Bytes that arrive later are
                // left for the next event.
                byte[] iBytes_temp = new byte[port.BytesToRead];
                port.Read(iBytes_temp, 0, iBytes_temp.Length);
                if (CSP_Monitor2.GloableValue.BMS_typeName == "BWP-JZBJ")
                {
                    // A frame is kept only if it is longer than 4 bytes, starts with byte 126 and
                    // ends with byte 13. Otherwise retry2 counts the miss and iBytes keeps its
                    // previous value.
                    if (iBytes_temp.Length > 4 && iBytes_temp[iBytes_temp.Length - 1] == 13 && iBytes_temp[0] == 126)
                    {
                        iBytes = iBytes_temp;
                        MainScreen.retry2 = 0;
                    }
                    else
                    {
                        MainScreen.retry2++;
                    }
                }
                else
                {
                    // For other type names, byte 3 must equal the frame length. A 20-byte read
                    // with 20 at index 3 is kept, while a 20-byte read with 18 there counts as a
                    // miss. The length test comes first, so a read of fewer than 4 bytes never
                    // indexes byte 3.
                    if (iBytes_temp.Length < 4 || !(iBytes_temp[3] == iBytes_temp.Length))
                    {
                        MainScreen.retry2++;
                    }
                    else
                    {
                        iBytes = iBytes_temp;
                        MainScreen.retry2 = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 串口属性
    /// </summary>
    public class ComPortInfo
    {
        /// <summary>
        /// Read when each ComPortInfo is created, so commPortStr must be set beforehand. A later
        /// change does not reach existing objects.
        /// </summary>
        public string PortName = CSP_Monitor2.GloableValue.commPortStr;
        public int PortBaudRate = 9600;
        /// <summary>
        /// InputSize, OutPutSize, DataBits, ComStopBits and ComParity are not read by C_ComPort,
        /// which sets 8 data bits, one stop bit and no parity itself.
        /// </summary>
        public int InputSize = 5120;
        public int OutPutSize = 1024;
        public int DataBits = 8;
        public StopBits ComStopBits = StopBits.One;
        public Parity ComParity = Parity.None;
    }
}
