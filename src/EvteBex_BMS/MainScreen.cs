/*
 * A window that opens a serial port to the chosen BMS model and drives all later traffic from
 * timer1, which ticks once a second. Each tick first checks the last reply in C_ComPort.iBytes,
 * matching its command byte reply[2] against the request it awaits, then sends at most one new
 * request. Apart from the parameter read, which sends at once, buttons only set state that the
 * tick acts on. Static fields hold the language choice, the model number and the latest instance.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using ComTest;
using CSP_Monitor2;
using EvteBex_BMS.SerialAssist;

namespace EvteBex_BMS
{
    public partial class MainScreen : Form
    {
        // 时间同步后的第一帧应答等待更久（C_ComPort 读后清零）
        public static int systime = 0;
        // 连续收到无效应答的次数
        public static int retry2 = 0;
        // 614 或 601，随打开串口时的型号
        public static int type = 0;
        // 1 为英文，其他为中文
        public static int mark = 0;
        // 为真时参数管理显示材质选择
        public static bool cust_flag = false;
        /// <summary>
        /// Points at the latest instance built.
        /// </summary>
        public static MainScreen mainScreen;

        // 上一次请求的命令，轮询时据此取应答
        private byte lastCmd = 0;
        // 正在读取的记录命令（0x05 历史，0x06 报警），0 为没有
        private byte listCmd = 0;
        // 下一条要读的记录编号
        private int K = 0;
        private DataTable listTable;

        public MainScreen()
        {
            InitializeComponent();
            mainScreen = this;
            // Port names are read once here; a port plugged in later is not listed until a new
            // window is built.
            comboBox1.Items.AddRange(SerialPort.GetPortNames());
            comboBox2.SelectedIndex = 0;
            if (mark == 1)
            {
                Text = "BMS Monitor";
                label1.Text = "Port :";
                label2.Text = "Type :";
                radioButton3.Text = "Real-time data";
                radioButton4.Text = "Record data";
                button24.Text = "Read parameters";
                button2.Text = "Parameter management";
                checkBox1.Text = "Save data";
                button3.Text = "Read history";
                button4.Text = "Read alarms";
            }
            SetPortText();
        }

        private void SetPortText()
        {
            if (C_ComPort.IsOpenCom)
                button1.Text = mark == 1 ? "Close port" : "关闭串口";
            else
                button1.Text = mark == 1 ? "Open port" : "打开串口";
        }

        /// <summary>
        /// 打开/关闭串口
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (C_ComPort.IsOpenCom)
            {
                C_ComPort.CloseCom();
            }
            else
            {
                // ComPortInfo reads commPortStr when it is built.
                GloableValue.commPortStr = comboBox1.Text;
                GloableValue.BMS_typeName = comboBox2.Text;
                // For example BWBM-614 gives 614, while BWBM-62xx or BWP-JZBJ gives 0.
                type = GloableValue.BMS_typeName == "BWBM-614" ? 614 : GloableValue.BMS_typeName == "BWBM-601" ? 601 : 0;
                C_ComPort.InitComPort(new ComPortInfo());
                if (!C_ComPort.OpenCom())
                {
                    MessageBox.Show(mark == 1 ? "Failed to open the port！" : "串口打开失败！");
                }
            }
            SetPortText();
        }

        /// <summary>
        /// 读取参数：应答由轮询和参数管理的 timer1 处理
        /// </summary>
        private void button24_Click(object sender, EventArgs e)
        {
            if (!C_ComPort.IsOpenCom)
            {
                MessageBox.Show(mark == 1 ? "Please open the port first！" : "请先打开串口！");
                return;
            }
            // Set before sending, so the next tick treats the reply as the parameter reply and
            // sends nothing else meanwhile.
            GloableValue.readParamStartFlag = true;
            // With empty data the frame is five bytes: 0x7E, address, 0x01, length 5, 0x0D.
            BmsFrame.Send(0x01, "");
        }

        private void button2_Click(object sender, EventArgs e)
        {
            new ShowParamFrm().Show();
        }

        /// <summary>
        /// 保存数据：建立当天的数据文件并写入表头
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                GloableValue.savedDataFilePath = Environment.CurrentDirectory;
                GloableValue.tempDataFileName = GloableValue.BMS_typeName;
                // With model BWBM-601 this gives <current folder>\Data\BWBM-601-yyyyMMdd.csv, one
                // file per day.
                GloableValue.DataFileName = GloableValue.savedDataFilePath + "\\Data\\" + GloableValue.tempDataFileName + "-" + DateTime.Now.ToString("yyyyMMdd") + ".csv";
                try
                {
                    CsvStreamWriter.CreateRecordDataCSV(GloableValue.DataFileName);
                }
                catch (Exception ex)
                {
                    // StopSaving unchecks the box, which raises this handler again but skips the
                    // Checked branch, so it does not loop.
                    StopSaving(ex);
                }
            }
        }

        /// <summary>
        /// 数据文件写不进：停止保存数据并提示
        /// </summary>
        private void StopSaving(Exception ex)
        {
            checkBox1.Checked = false;
            MessageBox.Show((mark == 1 ? "Failed to save data: " : "保存数据失败：") + ex.Message);
        }

        /// <summary>
        /// 读取历史数据（0x05）或报警记录（0x06），从第 0 条开始
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            GloableValue.savedDataFilePath = Environment.CurrentDirectory;
            // button4 is wired to this handler too; the sender picks alarms (0x06) over history
            // (0x05).
            listCmd = sender == button4 ? (byte)0x06 : (byte)0x05;
            K = 0;
            // Nothing is sent here: the next tick requests record 0, and a fresh table drops any
            // half-read list.
            listTable = new DataTable();
        }

        /// <summary>
        /// 轮询：取上一请求的应答，再发下一请求
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // With the port closed, nothing is read or sent and lastCmd is kept.
            if (!C_ComPort.IsOpenCom) return;
            byte[] reply = C_ComPort.iBytes;
            if (GloableValue.readParamStartFlag)
            {
                // 读取参数的应答：数据文件的表头按前三个数建列；本次不发送，参数管理的 timer1 仍可取同一应答
                if (reply != null && reply[2] == 0x01)
                {
                    // Only the text before the first ';' is used; for example 16,4,2 gives nbCell
                    // 16, nbThC 4 and nbThP 2.
                    string[] values = BmsFrame.Data(reply).Split(';')[0].Split(',');
                    GloableValue.nbCell = byte.Parse(values[0]);
                    GloableValue.nbThC = byte.Parse(values[1]);
                    GloableValue.nbThP = byte.Parse(values[2]);
                    GloableValue.readParamStartFlag = false;
                }
                // Returns whether or not the reply matched, so no other request goes out until a
                // 0x01 reply arrives.
                return;
            }
            if (reply != null && reply[2] == lastCmd)
            {
                // 每个应答只取一次：不再请求时，留在 iBytes 里的应答不会再写入
                lastCmd = 0;
                string data = BmsFrame.Data(reply);
                // 0x03 and 0x04 are the live and recorded data requests sent below; a write
                // failure stops saving.
                if (reply[2] == 0x03 || reply[2] == 0x04)
                {
                    try
                    {
                        CsvStreamWriter.SaveDataLineToCSV(data, GloableValue.DataFileName);
                    }
                    catch (Exception ex)
                    {
                        StopSaving(ex);
                    }
                }
                else if (reply[2] == listCmd && data == "")
                {
                    // 空应答：记录读完，写入文件
                    string path = GloableValue.savedDataFilePath + "\\Data\\" + (listCmd == 0x05 ? "OldData-" : "OldAlarm-") + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
                    string message = (mark == 1 ? "Saved to " : "已保存到 ") + path;
                    try
                    {
                        // The header file is created first, then the collected rows are added
                        // under it.
                        if (listCmd == 0x05) CsvStreamWriter.CreateOldDataCSV(path); else CsvStreamWriter.CreateOldAlarmCSV(path);
                        CsvStreamWriter.SaveDataTableToCSV(listTable, path);
                    }
                    catch (Exception ex)
                    {
                        message = (mark == 1 ? "Failed to save: " : "保存失败：") + ex.Message;
                    }
                    // Cleared before MessageBox.Show, whose message loop keeps timer ticks
                    // running, so no further record is requested while the message is up.
                    listCmd = 0;
                    MessageBox.Show(message);
                }
                else if (reply[2] == listCmd)
                {
                    string[] fields = data.Split(',');
                    while (listTable.Columns.Count < fields.Length) listTable.Columns.Add();
                    listTable.Rows.Add(fields);
                    // After records 0, 1 and 2, K is 3 and the next request asks for record 3.
                    K++;
                }
            }
            if (listCmd != 0)
            {
                lastCmd = listCmd;
                // A record read takes precedence over live polling; the index goes as decimal
                // text, so K = 12 sends "12" in a 7-byte frame.
                BmsFrame.Send(listCmd, K.ToString());
            }
            else if (checkBox1.Checked)
            {
                lastCmd = radioButton4.Checked ? (byte)0x04 : (byte)0x03;
                BmsFrame.Send(lastCmd, "");
            }
        }
    }
}
