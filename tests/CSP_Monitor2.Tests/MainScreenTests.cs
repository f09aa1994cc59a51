/*
 * Starts the program through its Main entry point on an STA thread and checks that the main screen
 * appears and closes cleanly. Also checks how the parameter window lays itself out for the
 * language, customer flag and model, and which rows timer2 rounds for each model.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvteBex_BMS;
using Xunit;

namespace CSP_Monitor2.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_ShowsTheMainScreen()
        {
            // Cleared so that the wait below sees the instance created by this start and not one
            // left by an earlier test.
            MainScreen.mainScreen = null;
            MethodInfo main = typeof(MainScreen).Assembly.GetType("EvteBex_BMS.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Thread ui = new Thread(() => main.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Polls every 100 ms, giving up after 100 tries, which is about ten seconds.
            for (int i = 0; i < 100 && (MainScreen.mainScreen == null || !MainScreen.mainScreen.Visible); i++)
            {
                Thread.Sleep(100);
            }
            MainScreen shown = MainScreen.mainScreen;
            Assert.True(shown.Visible);
            Assert.Equal("读取参数", shown.button24.Text);
            // The form belongs to the ui thread, so Close is marshalled there with Invoke; closing
            // it should end Main's message loop, which the Join checks.
            shown.Invoke(new Action(shown.Close));
            Assert.True(ui.Join(5000));
        }
    }

    public class MainScreenTests : ProgramTest
    {
        /// <summary>
        /// Mark 0 gives Chinese texts and mark 1 English; cust_flag shows groupBox1; BWP-JZBJ
        /// selects material index 1, while BWBM-601 leaves no selection (-1).
        /// </summary>
        [Theory]
        [InlineData(0, false, "BWBM-601", "数值参数", "读取,打开,保存,下载,导出", -1)]
        [InlineData(1, true, "BWP-JZBJ", "Parameter", "Read,Open,Save,Download,Export", 1)]
        public void ParameterWindow_FollowsLanguageCustomerFlagAndModel(int mark, bool custFlag, string model, string firstTab, string buttons, int material)
        {
            MainScreen.mark = mark;
            MainScreen.cust_flag = custFlag;
            GloableValue.BMS_typeName = model;
            Click(Main, "button2_Click");
            ShowParamFrm window = ShowParamFrm.ShowFrm;
            Assert.True(window.Visible);
            Assert.Equal(3, window.tabControl1.TabPages.Count);
            Assert.Equal(firstTab, window.tabControl1.TabPages[0].Text);
            Assert.Equal(buttons, string.Join(",", Get<Panel>(window, "PnlButtonArea").Controls.Cast<Control>().Select(c => c.Text)));
            Assert.Equal(custFlag, Get<GroupBox>(window, "groupBox1").Visible);
            Assert.Equal(material, window.comboBox1.SelectedIndex);
        }

        /// <summary>
        /// timer2 rounds column 2 to two decimals only in rows first to last inclusive, a range
        /// that depends on the model; the non-numeric cell at first + 1 is left as it is.
        /// </summary>
        [Theory]
        [InlineData("BWBM-614", 39, 42)]
        [InlineData("BWBM-601", 37, 40)]
        public void Timer2_RoundsTheModelsRows_AndLeavesANonNumber(string model, int first, int last)
        {
            GloableValue.BMS_typeName = model;
            ShowParamFrm window = new ShowParamFrm();
            window.dataGridView1.Rows.Add(47);
            foreach (DataGridViewRow row in window.dataGridView1.Rows)
            {
                row.Cells[2].Value = "1.23456";
            }
            window.dataGridView1.Rows[first + 1].Cells[2].Value = "abc";
            Click(window, "timer2_Tick");
            for (int k = 0; k < 47; k++)
            {
                string expected = k == first + 1 ? "abc" : k >= first && k <= last ? "1.23" : "1.23456";
                Assert.Equal(expected, window.dataGridView1.Rows[k].Cells[2].Value);
            }
        }
    }
}
