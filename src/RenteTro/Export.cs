/*
 * Exports a DataGridView to an Excel file on a background thread. Exp packs the grid and target
 * path into an Exportinfo value and hands it to Myexport. Myexport starts an Excel instance
 * through COM, writes a formatted header row and the cell values, saves a copy to the path and
 * quits. EXCEL processes that exist before the export are recorded, so cleanup ends at most one
 * EXCEL process that appeared during the export.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
namespace RenteTro
{
    public class Export
    {
        public static void Exp(DataGridView datag, string topath)
        {
            // Exportinfo is filled field by field without new, so it is a value type; it reaches
            // the thread boxed as the object argument.
            Exportinfo record;
            record.DataSource = datag;
            record.Topath = topath;
            // Myexport runs on its own thread, so Exp returns before the export finishes, and the
            // grid is read from that thread.
            System.Threading.Thread thread = new System.Threading.Thread(Myexport);
            thread.Start(record);
        }

        private static void Myexport(object args)
        {
            Exportinfo data = (Exportinfo)args;
            // EXCEL processes that run before the export are the user's own and are left alone.
            int[] running = Array.ConvertAll(System.Diagnostics.Process.GetProcessesByName("EXCEL"), p => p.Id);
            Excel.Application excel = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
            // UserControl is set false so the instance counts as program-controlled rather than
            // opened by the user.
            excel.UserControl = false;
            Excel.Workbook xBook = excel.Workbooks.Add(System.Reflection.Missing.Value);
            try
            {
                // Headers go into row 1, one Excel column per grid column; Excel indices are
                // 1-based, so grid column 0 lands in column 1.
                for (int i = 0; i < data.DataSource.Columns.Count; i++)
                {
                    excel.Cells[1, i + 1] = data.DataSource.Columns[i].HeaderText;
                    Excel.Range range = excel.get_Range(excel.Cells[1, i + 1], excel.Cells[1, i + 1]);
                    range.RowHeight = 20;
                    range.Font.Size = 9;
                    range.Font.ColorIndex = 2;
                    range.Interior.ColorIndex = 45;  
                    range.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                    range.Borders[Excel.XlBordersIndex.xlInsideVertical].Weight = Excel.XlBorderWeight.xlMedium;
                }
                for (int i = 0; i < data.DataSource.Rows.Count; i++)
                {
                    for (int j = 0; j < data.DataSource.Columns.Count; j++)
                    {
                        // Data starts at row 4, leaving rows 2 and 3 empty; for example, grid row
                        // 0, column 2 goes to cell (4, 3).
                        excel.Cells[i + 4, j + 1] = data.DataSource.Rows[i].Cells[j].Value;
                    }
                }
                // The bordered block spans rows 4 to Rows.Count + 3; with 5 grid rows and 3
                // columns that is A4:C8.
                Excel.Range allrange = excel.get_Range(excel.Cells[4, 1], excel.Cells[data.DataSource.Rows.Count + 3, data.DataSource.Columns.Count]);
                allrange.Font.Size = 9;
                allrange.Borders[Excel.XlBordersIndex.xlDiagonalDown].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                allrange.Borders[Excel.XlBordersIndex.xlDiagonalUp].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                allrange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                allrange.Borders[Excel.XlBordersIndex.xlEdgeLeft].Weight = Excel.XlBorderWeight.xlThin;
                allrange.Borders[Excel.XlBordersIndex.xlEdgeTop].Weight = Excel.XlBorderWeight.xlThin;
                allrange.Borders[Excel.XlBordersIndex.xlEdgeBottom].Weight = Excel.XlBorderWeight.xlThin;
                allrange.Borders[Excel.XlBordersIndex.xlEdgeRight].Weight = Excel.XlBorderWeight.xlThin;
                allrange.Borders[Excel.XlBordersIndex.xlInsideHorizontal].Weight = Excel.XlBorderWeight.xlThin;
                allrange.Borders[Excel.XlBordersIndex.xlInsideVertical].Weight = Excel.XlBorderWeight.xlThin;
                // Saved is marked true so Quit does not prompt about the workbook; the file itself
                // is written by SaveCopyAs in finally.
                xBook.Saved = true;
                MessageBox.Show("数据成功导出。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception err)
            {
                MessageBox.Show("导出数据失败。" + "\r\n异常:" + err.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // SaveCopyAs runs in finally, so a copy is written even after a failed fill,
                // holding whatever cells were written before the error.
                try
                {
                    excel.ActiveWorkbook.SaveCopyAs(data.Topath);
                }
                catch (Exception err)
                {
                    // A path that cannot be written is shown like a failed export; Quit still runs.
                    MessageBox.Show("导出数据失败。" + "\r\n异常:" + err.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                excel.Quit();
                GC.Collect();
                // Only an EXCEL process started during the export, this export's own, is ended.
                foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                    if (p.ProcessName == "EXCEL" && Array.IndexOf(running, p.Id) < 0) { p.Kill(); break; }
            }
        }
    }
}
