/*
 * Tests the parameter window: reading values from the device into its two grids, the messages for
 * a missing or malformed parameter file, saving and reopening, checks before a download, and
 * bounds loaded from the range file. Most tests open the port with a model and show the window
 * through button2_Click on the main screen, reaching it through the static ShowFrm. The
 * message-box texts collected by the fixture are compared in the order they appeared.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvteBex_BMS;
using EvteBex_BMS.SerialAssist;
using Xunit;

namespace CSP_Monitor2.Tests
{
    public class ParameterTests : ProgramTest
    {
        ShowParamFrm OpenParameterWindow(string model)
        {
            OpenPort(model);
            Click(Main, "button2_Click");
            return ShowParamFrm.ShowFrm;
        }

        /// <summary>
        /// Column 2 holds each row's value; it is read as a string for both grids.
        /// </summary>
        static string[] Column(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray();
        }

        [Fact]
        public void Read_FillsBothGrids_AfterThePollTookItsCounts()
        {
            ShowParamFrm window = OpenParameterWindow("BWBM-601");
            Click(window, "button1_Click_1");
            Assert.Equal(BmsFrame.Build(0x01, ""), Bms.Read());
            // Range(14, 47) gives the 47 values 14 to 60.
            string[] values = Enumerable.Range(14, 47).Select(v => v.ToString()).ToArray();
            Reply(0x01, string.Join(",", values) + ";0110");
            // The main screen's tick takes the reply first, storing the counts, and only then does
            // the window's tick fill the grids; after that the window stops its timer1.
            Click(Main, "timer1_Tick");
            Click(window, "timer1_Tick");
            Assert.Equal(values, Column(window.dataGridView1));
            Assert.Equal("电芯串数", window.dataGridView1.Rows[0].Cells[1].Value);
            // Each character after the semicolon becomes one switch row, with '0' shown as Off and
            // '1' as On.
            Assert.Equal(new[] { "Off", "On", "On", "Off" }, Column(window.dataGridView2));
            Assert.False(Get<Timer>(window, "timer1").Enabled);
        }

        [Fact]
        public void Read_WithNoParameterFile_EndsWithItsMessage()
        {
            ShowParamFrm window = OpenParameterWindow("BWBM-62xx");
            Click(window, "button1_Click_1");
            Bms.Read();
            Reply(0x01, "14,15,16;1");
            Click(window, "timer1_Tick");
            Assert.Contains("参数文件不存在", Boxes);
            Assert.Equal(0, window.dataGridView1.Rows.Count);
            Assert.Equal(0, window.dataGridView2.Rows.Count);
            // A parameter file that is not well-formed XML gets the format message.
            GloableValue.BMS_typeName = "BWBM-601";
            // Writing an unclosed root element into the file that openXML reads for BWBM-601 makes
            // openXML return 0 and show the format message.
            File.WriteAllText(Path.Combine(Folder, "dormera_param.xml"), "<paraGroup>");
            Assert.Equal(0, Call(window, "openXML"));
            Assert.Equal(new[] { "参数文件不存在", "XML格式不对！" }, Boxes);
        }

        [Fact]
        public void SaveThenOpen_JzbjKeepsTheFunctionColumn_AndAMalformedFileGetsTheFormatMessage()
        {
            ShowParamFrm window = OpenParameterWindow("BWP-JZBJ");
            // For BWP-JZBJ, dataGridView2 has a function column at index 3, which the save and
            // open below must keep.
            Assert.Equal(1, Call(window, "openXML"));
            window.dataGridView2.Rows[1].Cells[3].Value = "报警";
            DialogFile = Path.Combine(Folder, "saved.xml");
            // Saves to DialogFile, which the fixture types into the save dialog, and then reopens
            // the same file through button2.
            Click(window, "button3_Click");
            Click(window, "button2_Click");
            Assert.Equal("报警", window.dataGridView2.Rows[1].Cells[3].Value);
            DialogFile = Path.Combine(Folder, "bad.xml");
            File.WriteAllText(DialogFile, "<paraGroup><parameter>");
            Click(window, "button2_Click");
            Assert.Equal(new[] { "Done！！", "XML格式不对！" }, Boxes);
        }

        /// <summary>
        /// The window with the model's parameter file laid out, as a read leaves it.
        /// </summary>
        ShowParamFrm Loaded()
        {
            ShowParamFrm window = OpenParameterWindow("BWBM-601");
            Assert.Equal(1, Call(window, "openXML"));
            return window;
        }

        [Fact]
        public void Download_InRange_SendsTheGridValuesAndSwitches()
        {
            ShowParamFrm window = Loaded();
            window.dataGridView1.Rows[3].Cells[2].Value = "12";
            window.dataGridView2.Rows[1].Cells[2].Value = "On";
            Click(window, "button4_Click");
            // The download frame holds the grid values joined by commas, then a semicolon and one
            // digit per switch row.
            Assert.Equal(BmsFrame.Build(0x02, string.Join(",", Column(window.dataGridView1)) + ";1101"), Bms.Read());
            Assert.StartsWith("13,4,2,12,5,1000,", string.Join(",", Column(window.dataGridView1)));
            Assert.Equal(new[] { "下载完成！" }, Boxes);
            // With the port closed since, nothing is sent and the message says so.
            Click(Main, "button1_Click");
            Click(window, "button4_Click");
            Assert.Equal(new[] { "下载完成！", "请先打开串口！" }, Boxes);
        }

        [Fact]
        public void Download_OutOfRange_NamesTheParameterAndSendsNothing()
        {
            ShowParamFrm window = Loaded();
            // 20000 is outside the range for the row named in the message, so the check stops the
            // download before anything is sent.
            window.dataGridView1.Rows[5].Cells[2].Value = "20000";
            Click(window, "button4_Click");
            Assert.Equal(new[] { "检流电阻阻值范围不正确！！\r\n" }, Boxes);
            Assert.Empty(Bms.Read(300));
        }

        [Fact]
        public void Download_ValueThatDoesNotConvert_GivesTheDataErrorAndSendsNothing()
        {
            ShowParamFrm window = Loaded();
            // A null value cannot be converted, which gives the general range message instead of a
            // parameter's name.
            window.dataGridView1.Rows[35].Cells[2].Value = null;
            Click(window, "button4_Click");
            Assert.Equal(new[] { "数据范围不对！" }, Boxes);
            Assert.Empty(Bms.Read(300));
        }

        /// <summary>
        /// The range file's bounds may refer to the window's fields, so these are set before
        /// loading: rFullArr takes rPoor as its upper bound, and both expected bounds for vVHPrtArr
        /// lie 1000 from 40000, the product of nbCell and vCHPrt set here.
        /// </summary>
        [Fact]
        public void Range_FieldAndExpressionBounds_TakeTheFieldsValues()
        {
            ShowParamFrm window = new ShowParamFrm();
            window.rPoor = 7;
            window.vCHPrt = 4000;
            window.nbCell = 10;
            Assert.Equal(1, Call(window, "openParamRange", "dormera_range"));
            Assert.Equal(new byte[] { 0, 7 }, window.rFullArr);
            Assert.Equal(new double[] { 39000, 41000 }, window.vVHPrtArr);
        }

        [Fact]
        public void Range_MalformedEntry_GivesTheXmlMessageWithItsPosition()
        {
            // Copies the range file with one value made non-numeric; the load then returns 0, and
            // the message is prefixed with the entry's position.
            File.WriteAllText(Path.Combine(Folder, "bad_range.xml"), File.ReadAllText(Path.Combine(Folder, "dormera_range.xml")).Replace("<Value>100,10000</Value>", "<Value>100,x</Value>"));
            Assert.Equal(0, Call(new ShowParamFrm(), "openParamRange", "bad_range"));
            Assert.Equal(new[] { "5XML参数不对！" }, Boxes);
        }
    }
}
