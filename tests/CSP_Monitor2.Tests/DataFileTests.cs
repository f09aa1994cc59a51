/*
 * Tests how poll replies are recorded into the model's daily CSV file, how history and alarm lists
 * are exported, and how a table is written with CSV quoting. The fixture disables the main
 * screen's poll timer, so each test calls timer1_Tick itself: a tick sends the next request over
 * the pseudo-terminal and handles any reply that Reply has already delivered. Message-box texts
 * are collected in Boxes, and tests that save files check them there. The constructor fixes the
 * cell and temperature counts, because the recorded header has one column per cell and per
 * temperature point.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvteBex_BMS;
using EvteBex_BMS.SerialAssist;
using Xunit;

namespace CSP_Monitor2.Tests
{
    public class DataFileTests : ProgramTest
    {
        /// <summary>
        /// The BWBM-601 Chinese header for two cells and one cell and one MOS temperature point;
        /// unlike the English header in the theory below, it ends with a trailing comma.
        /// </summary>
        const string ChineseHeader = "日期时间,Pack编号,电芯串数,电流值A,总容量,剩余容量,循环次数,电芯状态,1#电芯电压mV,2#电芯电压mV,温感数量,电芯温度1 ℃,MOS温度1 ℃,平衡状态,开关状态,";

        public DataFileTests()
        {
            // As a parameter read leaves them.
            GloableValue.nbCell = 2;
            GloableValue.nbThC = 1;
            GloableValue.nbThP = 1;
        }

        /// <summary>
        /// The file is created with its header as soon as checkBox1 is checked; each later tick
        /// writes the reply received since the previous tick and sends the 0x03 request again with
        /// empty data.
        /// </summary>
        [Fact]
        public void Recording_WritesTheModelsHeaderThenEachReply()
        {
            OpenPort("BWBM-601");
            Get<CheckBox>(Main, "checkBox1").Checked = true;
            // The name uses today's date, read again here, so the expected path matches only if
            // the day has not changed since the checkbox was set.
            Assert.Equal(Folder + "\\Data\\BWBM-601-" + DateTime.Now.ToString("yyyyMMdd") + ".csv", GloableValue.DataFileName);
            Click(Main, "timer1_Tick");
            Assert.Equal(BmsFrame.Build(0x03, ""), Bms.Read());
            string line = "2026-12-13 10:00:00,1,2,0.5,50,40,12,0,3500,3501,2,25,26,0,1001";
            Reply(0x03, line);
            Click(Main, "timer1_Tick");
            Assert.Equal(BmsFrame.Build(0x03, ""), Bms.Read());
            // Once recording stops, the last reply is written once only.
            Reply(0x03, line);
            // After unchecking, the first tick still writes the pending reply and the second
            // writes nothing, which leaves the header and two lines.
            Get<CheckBox>(Main, "checkBox1").Checked = false;
            Click(Main, "timer1_Tick");
            Click(Main, "timer1_Tick");
            Assert.Equal(new[] { ChineseHeader, line, line }, File.ReadAllLines(GloableValue.DataFileName));
        }

        /// <summary>
        /// Shows that button24 sends the 0x01 request, and that the first three values of the reply
        /// set the cell, cell-temperature and MOS-temperature counts.
        /// </summary>
        [Fact]
        public void Poll_TakesTheCountsFromAMainScreenRead_ThenAsksForDataAgain()
        {
            OpenPort("BWBM-601");
            Click(Main, "button24_Click");
            Assert.Equal(BmsFrame.Build(0x01, ""), Bms.Read());
            Get<CheckBox>(Main, "checkBox1").Checked = true;
            Click(Main, "timer1_Tick");
            Reply(0x01, "13,4,2,5;01");
            Click(Main, "timer1_Tick");
            // While the tick handles the parameter reply it sends nothing, so this waits 300 ms
            // and expects an empty read.
            Assert.Empty(Bms.Read(300));
            Assert.Equal(new byte[] { 13, 4, 2 }, new[] { GloableValue.nbCell, GloableValue.nbThC, GloableValue.nbThP });
            Assert.False(GloableValue.readParamStartFlag);
            Click(Main, "timer1_Tick");
            Assert.Equal(BmsFrame.Build(0x03, ""), Bms.Read());
            // With radioButton4 checked the poll asks for 0x04 instead of 0x03.
            Main.radioButton4.Checked = true;
            Click(Main, "timer1_Tick");
            Assert.Equal(BmsFrame.Build(0x04, ""), Bms.Read());
        }

        [Fact]
        public void Recording_DataFileHeldOpen_MovesTheLineToANumberedFile_AndStopsWhenThatFailsToo()
        {
            OpenPort("BWBM-601");
            CheckBox save = Get<CheckBox>(Main, "checkBox1");
            save.Checked = true;
            string first = GloableValue.DataFileName;
            string line = "2026-12-13 10:00:00,1,2,0.5,50,40,12,0,3500,3501,2,25,26,0,1001";
            Click(Main, "timer1_Tick");
            Bms.Read();
            Reply(0x03, line);
            // FileShare.None makes the program's write to the day's file fail while this stream is
            // open.
            using (new FileStream(first, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Click(Main, "timer1_Tick");
            }
            string moved = GloableValue.DataFileName;
            Assert.Equal(new[] { ChineseHeader, line }, File.ReadAllLines(moved));
            // The day's file was given its header when recording started, so it keeps only that
            // line.
            Assert.Equal(new[] { ChineseHeader }, File.ReadAllLines(first));
            // The numbered file and the next one held too: recording stops and says so.
            int number = int.Parse(moved.Substring(first.Length - 4, moved.Length - first.Length));
            Bms.Read();
            Reply(0x03, line);
            using (new FileStream(moved, FileMode.Open, FileAccess.Read, FileShare.None))
            using (new FileStream(first.Replace(".csv", number + 1 + ".csv"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Click(Main, "timer1_Tick");
            }
            Assert.False(save.Checked);
            Assert.StartsWith("保存数据失败：", Boxes.Single());
            Assert.Equal(new[] { ChineseHeader, line }, File.ReadAllLines(moved));
        }

        /// <summary>
        /// The header depends on the language mark, the model and radioButton4. BWBM-62xx with
        /// radioButton4 unchecked gives the same header as BWBM-601.
        /// </summary>
        [Theory]
        [InlineData(1, "BWBM-601", false, "Datetime,Pack NO.,Core number,Current(A),Total Capacity,Residue Capacity,Cycle,Status,1#cell (mV),2#cell (mV),temperature total,Core temperature1 ℃,MOS temperature1 ℃,Balance Status,Switch Status")]
        [InlineData(1, "BWBM-62xx", true, "No.,Datetime ,Pack Status,Cell number,Total voltage,Total Current,Residue Capacity,Total Capacity,Cycle,1#Core (mV),2#Core (mV),Core temperature1 ℃,MOS temperature1 ℃,Core Max voltage,Max number,Core Min voltage,Min number,Average Voltage,Balance status,Switch status")]
        [InlineData(0, "BWBM-62xx", true, "记录编号,时间,电芯状态,电芯串数,电芯总压,总电流,剩余容量,总容量,循环次数,1#电芯电压mV,2#电芯电压mV,电芯温度1 ℃,MOS温度1 ℃,最高电芯电压,最高电芯编号,最低电芯电压,最低电芯编号,电芯平均电压,均衡状态,开关状态")]
        [InlineData(0, "BWBM-62xx", false, ChineseHeader)]
        public void RecordHeader_FollowsLanguageRadioButton4AndCounts(int mark, string model, bool record, string header)
        {
            MainScreen.mark = mark;
            GloableValue.BMS_typeName = model;
            Main.radioButton4.Checked = record;
            string path = Path.Combine(Folder, "header.csv");
            CsvStreamWriter.CreateRecordDataCSV(path);
            Assert.Equal(new[] { header }, File.ReadAllLines(path));
        }

        /// <summary>
        /// Takes the poll's turns through a record list, the device giving the rows and then an
        /// empty reply; gives back the lines of the file the message names.
        /// </summary>
        string[] ReadList(byte cmd, string[] rows)
        {
            // The loop runs rows.Length + 1 times: one turn for each row, plus a last turn whose
            // empty reply ends the list. Each request carries the turn index k as its data.
            for (int k = 0; k <= rows.Length; k++)
            {
                Click(Main, "timer1_Tick");
                Assert.Equal(BmsFrame.Build(cmd, k.ToString()), Bms.Read());
                Reply(cmd, k < rows.Length ? rows[k] : "");
            }
            // This tick writes the file and reports its path in a box that starts with "已保存到 ".
            Click(Main, "timer1_Tick");
            string path = Boxes.Single().Substring("已保存到 ".Length);
            Assert.StartsWith(Folder + "\\Data\\" + (cmd == 0x05 ? "OldData-" : "OldAlarm-"), path);
            return File.ReadAllLines(path);
        }

        [Fact]
        public void History_TwoRecordsThenAnEmptyReply_GiveTheOldDataFile()
        {
            OpenPort("BWBM-601");
            // With a null sender, button3_Click starts the history list (0x05). The alarm tests
            // pass button4 as the sender to get the alarm list (0x06) from the same handler.
            Click(Main, "button3_Click");
            string[] rows = { "2026-12-13 10:00:00,1,2,500,3500,3501", "2026-12-13 10:00:01,1,2,-500,3490,3491" };
            string[] lines = ReadList(0x05, rows);
            Assert.StartsWith("日期时间,Pack编号,电芯串数,电流值mA,1#电芯电压mV,", lines[0]);
            // The history header has 30 cell columns and eight temperature points, even though the
            // constructor set two cells.
            Assert.EndsWith("30#电芯电压mV,平衡状态,温感数量,电芯温度点1 ℃,电芯温度点2 ℃,电芯温度点3 ℃,电芯温度点4 ℃,电芯温度点5 ℃,电芯温度点6 ℃,电芯温度点7 ℃,电芯温度点8 ℃,循环次数,剩余容量mAh,总容量mAh,开关状态,", lines[0]);
            Assert.Equal(rows, lines.Skip(1));
        }

        [Fact]
        public void Alarms_WithNoRecords_GiveTheHeaderAlone()
        {
            OpenPort("BWBM-601");
            Call(Main, "button3_Click", Get<Button>(Main, "button4"), EventArgs.Empty);
            Assert.Equal(new[] { "报警类型,Pack组号,电芯编号,日期时间" }, ReadList(0x06, new string[0]));
        }

        [Fact]
        public void Alarms_FileHeldOpen_AreReportedAsNotSaved()
        {
            OpenPort("BWBM-601");
            Call(Main, "button3_Click", Get<Button>(Main, "button4"), EventArgs.Empty);
            Click(Main, "timer1_Tick");
            Bms.Read();
            Reply(0x06, "");
            Directory.CreateDirectory(Path.Combine(Folder, "Data"));
            // Holds the names for this second and the next two, so the timestamped name the
            // program picks is taken whichever of these seconds the tick falls in.
            FileStream[] held = Enumerable.Range(0, 3).Select(s => new FileStream(Path.Combine(Folder, "Data", "OldAlarm-" + DateTime.Now.AddSeconds(s).ToString("yyyyMMddHHmmss") + ".csv"), FileMode.Create, FileAccess.Write, FileShare.None)).ToArray();
            Click(Main, "timer1_Tick");
            foreach (FileStream file in held) file.Dispose();
            Assert.StartsWith("保存失败：", Boxes.Single());
            // Only the three held files exist, so the failed save created nothing else.
            Assert.Equal(3, Directory.GetFiles(Path.Combine(Folder, "Data")).Length);
        }

        /// <summary>
        /// Expects a field containing a comma to be wrapped in quotes, and a field containing
        /// quotes to be wrapped with each inner quote doubled; the plain field stays bare.
        /// </summary>
        [Fact]
        public void RecordTable_FieldWithACommaOrAQuote_IsQuoted()
        {
            DataTable table = new DataTable();
            table.Columns.Add();
            table.Columns.Add();
            table.Columns.Add();
            table.Rows.Add("Overvoltage,1", "say \"hi\"", "plain");
            string path = Path.Combine(Folder, "table.csv");
            CsvStreamWriter.SaveDataTableToCSV(table, path);
            Assert.Equal(new[] { "\"Overvoltage,1\",\"say \"\"hi\"\"\",plain" }, File.ReadAllLines(path));
            // A file held open by another program is not written, and the caller is told.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                // The writer does not catch the sharing failure, so the IOException reaches the
                // caller.
                Assert.ThrowsAny<IOException>(() => CsvStreamWriter.SaveDataTableToCSV(table, path));
            }
        }
    }
}
