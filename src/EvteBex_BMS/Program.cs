/*
 * Entry point: copies two App.config settings into MainScreen's statics before the window is
 * built, then runs it.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace EvteBex_BMS
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。mark（1 为英文）和 cust_flag（显示材质选择）取自 App.config。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // A missing key gives null, which converts to 0 (Chinese) here and to false below.
            MainScreen.mark = Convert.ToInt32(ConfigurationManager.AppSettings["mark"]);
            MainScreen.cust_flag = Convert.ToBoolean(ConfigurationManager.AppSettings["cust_flag"]);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainScreen());
        }
    }
}
