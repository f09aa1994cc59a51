/*
 * Writes battery-monitor data to CSV files, one text line per call. The Create* methods build a
 * header line from GloableValue.BMS_typeName, the language flag MainScreen.mark and the cell and
 * sensor counts in GloableValue. They create the folder if needed and pass the line to
 * SaveDataLineToCSV, while SaveDataTableToCSV writes the rows of a DataTable with quoting. When a
 * write to the current data file (GloableValue.DataFileName) fails, SaveDataLineToCSV points that
 * global at a new numbered file, writes a fresh header there through CreateRecordDataCSV and
 * retries the line. errori and renaming are static, so this rollover state is shared by every
 * caller in the process.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Linq;

namespace CSP_Monitor2
{
    class CsvStreamWriter
    {
        /// <summary>
        /// Counts rollovers since start-up and supplies the numeric suffix of each new data file
        /// name. It is only ever incremented, so suffixes keep growing (1, 2, 3...) and are not
        /// reset when the date part of the name changes.
        /// </summary>
        private static int errori = 0;
        // Set while a failed data line moves to a new file, so the move is tried once only.
        private static bool renaming = false;

        /// <summary>
        /// Writes the older fixed-width data header. Unlike CreateRecordDataCSV it ignores nbCell
        /// and the sensor counts, so for a given type name the column count never changes.
        /// </summary>
        public static void CreateOldDataCSV(string fullPath)
        {
            FileInfo fi = new FileInfo(fullPath);
            // FileStream does not create missing folders, so the parent directory is made first.
            // Without this, the first write into a new folder would throw
            // DirectoryNotFoundException.
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            string dataLine = "";

            // The first group of type names shares one layout with 30 cell-voltage and 8
            // temperature columns. Every name ends in a comma, so the line closes with one extra,
            // empty field.
            if (GloableValue.BMS_typeName == "BWBM-601" || GloableValue.BMS_typeName == "BWBM-614" || GloableValue.BMS_typeName == "BWBM-62xx")
            {
                dataLine = "日期时间,";
                dataLine += "Pack编号,";
                dataLine += "电芯串数,";
                dataLine += "电流值mA,";
                dataLine += "1#电芯电压mV,";
                dataLine += "2#电芯电压mV,";
                dataLine += "3#电芯电压mV,";
                dataLine += "4#电芯电压mV,";
                dataLine += "5#电芯电压mV,";
                dataLine += "6#电芯电压mV,";
                dataLine += "7#电芯电压mV,";
                dataLine += "8#电芯电压mV,";
                dataLine += "9#电芯电压mV,";
                dataLine += "10#电芯电压mV,";
                dataLine += "11#电芯电压mV,";
                dataLine += "12#电芯电压mV,";
                dataLine += "13#电芯电压mV,";
                dataLine += "14#电芯电压mV,";
                dataLine += "15#电芯电压mV,";
                dataLine += "16#电芯电压mV,";
                dataLine += "17#电芯电压mV,";
                dataLine += "18#电芯电压mV,";
                dataLine += "19#电芯电压mV,";
                dataLine += "20#电芯电压mV,";
                dataLine += "21#电芯电压mV,";
                dataLine += "22#电芯电压mV,";
                dataLine += "23#电芯电压mV,";
                dataLine += "24#电芯电压mV,";
                dataLine += "25#电芯电压mV,";
                dataLine += "26#电芯电压mV,";
                dataLine += "27#电芯电压mV,";
                dataLine += "28#电芯电压mV,";
                dataLine += "29#电芯电压mV,";
                dataLine += "30#电芯电压mV,";
                dataLine += "平衡状态,";
                dataLine += "温感数量,";
                dataLine += "电芯温度点1 ℃,";
                dataLine += "电芯温度点2 ℃,";
                dataLine += "电芯温度点3 ℃,";
                dataLine += "电芯温度点4 ℃,";
                dataLine += "电芯温度点5 ℃,";
                dataLine += "电芯温度点6 ℃,";
                dataLine += "电芯温度点7 ℃,";
                dataLine += "电芯温度点8 ℃,";
                dataLine += "循环次数,";
                dataLine += "剩余容量mAh,";
                dataLine += "总容量mAh,";
                dataLine += "开关状态,";
            }
            else if (GloableValue.BMS_typeName == "BWP-JZBJ")
            {
                // This type name gets a shorter layout with total voltage first, 16 cell voltages
                // and 6 temperatures, and no balance or switch columns.
                dataLine = "日期时间,";
                dataLine += "Pack编号,";
                dataLine += "总电压值V,";
                dataLine += "电流值mA,";
                dataLine += "循环次数,";
                dataLine += "1#电芯电压mV,";
                dataLine += "2#电芯电压mV,";
                dataLine += "3#电芯电压mV,";
                dataLine += "4#电芯电压mV,";
                dataLine += "5#电芯电压mV,";
                dataLine += "6#电芯电压mV,";
                dataLine += "7#电芯电压mV,";
                dataLine += "8#电芯电压mV,";
                dataLine += "9#电芯电压mV,";
                dataLine += "10#电芯电压mV,";
                dataLine += "11#电芯电压mV,";
                dataLine += "12#电芯电压mV,";
                dataLine += "13#电芯电压mV,";
                dataLine += "14#电芯电压mV,";
                dataLine += "15#电芯电压mV,";
                dataLine += "16#电芯电压mV,";
                dataLine += "电芯温度点1 ℃,";
                dataLine += "电芯温度点2 ℃,";
                dataLine += "电芯温度点3 ℃,";
                dataLine += "电芯温度点4 ℃,";
                dataLine += "电芯温度点5 ℃,";
                dataLine += "电芯温度点6 ℃,";
            }

            // For a type name that matches neither branch, dataLine is still empty and an empty
            // line is appended.
            SaveDataLineToCSV(dataLine, fullPath);
        }

        /// <summary>
        /// Writes the record header and gives it back.
        /// </summary>
        public static string CreateRecordDataCSV(string fullPath)
        {
            FileInfo fi = new FileInfo(fullPath);
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            string dataLine = "";

            // mark == 1 selects English column names; any other value selects the Chinese ones,
            // with the same three layouts in the same column order.
            if (EvteBex_BMS.MainScreen.mark == 1)
            {
                if (GloableValue.BMS_typeName == "BWBM-601" || GloableValue.BMS_typeName == "BWBM-614")
                {
                    dataLine = "Datetime,";
                    dataLine += "Pack NO.,";
                    dataLine += "Core number,";
                    dataLine += "Current(A),";
                    dataLine += "Total Capacity,";
                    dataLine += "Residue Capacity,";
                    dataLine += "Cycle,";
                    dataLine += "Status,";
                    // The loops run from 1 up to and including the count, so a count of 0 adds no
                    // columns. With nbCell = 3, nbThC = 2 and nbThP = 1, this part reads "1#cell
                    // (mV),2#cell (mV),3#cell (mV),temperature total,Core temperature1 ℃,Core
                    // temperature2 ℃,MOS temperature1 ℃,".
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#cell (mV),";
                    }
                    dataLine += "temperature total,";
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "Core temperature" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS temperature" + i + " ℃,";
                    }
                    dataLine += "Balance Status,";
                    dataLine += "Switch Status";
                }
                else if (GloableValue.BMS_typeName == "BWBM-62xx" && !EvteBex_BMS.MainScreen.mainScreen.radioButton4.Checked)
                {
                    // With radioButton4 unchecked, this type name gets exactly the same columns as
                    // the branch above. The MainScreen.mainScreen form is read only once the type
                    // name matches, so it must exist by then.
                    dataLine = "Datetime,";
                    dataLine += "Pack NO.,";
                    dataLine += "Core number,";
                    dataLine += "Current(A),";
                    dataLine += "Total Capacity,";
                    dataLine += "Residue Capacity,";
                    dataLine += "Cycle,";
                    dataLine += "Status,";
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#cell (mV),";
                    }
                    dataLine += "temperature total,";
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "Core temperature" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS temperature" + i + " ℃,";
                    }
                    dataLine += "Balance Status,";
                    dataLine += "Switch Status";
                }
                else if (GloableValue.BMS_typeName == "BWBM-62xx" && EvteBex_BMS.MainScreen.mainScreen.radioButton4.Checked)
                {
                    // With radioButton4 checked, the record layout starts with a record number and
                    // puts pack status before the cell count. It adds total voltage, swaps the two
                    // capacities, drops the temperature-count column, and ends with max and min
                    // cell voltage, their positions, the average, balance and switch status.
                    dataLine = "No.,";
                    dataLine += "Datetime ,";
                    dataLine += "Pack Status,";
                    dataLine += "Cell number,";
                    dataLine += "Total voltage,";
                    dataLine += "Total Current,";
                    dataLine += "Residue Capacity,";
                    dataLine += "Total Capacity,";
                    dataLine += "Cycle,";
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#Core (mV),";
                    }
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "Core temperature" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS temperature" + i + " ℃,";
                    }
                    dataLine += "Core Max voltage,";
                    dataLine += "Max number,";
                    dataLine += "Core Min voltage,";
                    dataLine += "Min number,";
                    dataLine += "Average Voltage,";
                    dataLine += "Balance status,";
                    dataLine += "Switch status";
                }
                // The header is written inside each language branch. A type name matching no
                // layout writes an empty line and returns an empty string.
                SaveDataLineToCSV(dataLine, fullPath);
            }
            else 
            {
                if (GloableValue.BMS_typeName == "BWBM-601" || GloableValue.BMS_typeName == "BWBM-614")
                {
                    dataLine = "日期时间,";
                    dataLine += "Pack编号,";
                    dataLine += "电芯串数,";
                    dataLine += "电流值A,";
                    dataLine += "总容量,";
                    dataLine += "剩余容量,";
                    dataLine += "循环次数,";
                    dataLine += "电芯状态,";
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#电芯电压mV,";
                    }
                    dataLine += "温感数量,";
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "电芯温度" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS温度" + i + " ℃,";
                    }
                    dataLine += "平衡状态,";
                    // Unlike the English text, the Chinese versions of the first two layouts end
                    // with a comma, so they have one more, empty, column.
                    dataLine += "开关状态,";
                }
                else if (GloableValue.BMS_typeName == "BWBM-62xx" && !EvteBex_BMS.MainScreen.mainScreen.radioButton4.Checked)
                {
                    dataLine = "日期时间,";
                    dataLine += "Pack编号,";
                    dataLine += "电芯串数,";
                    dataLine += "电流值A,";
                    dataLine += "总容量,";
                    dataLine += "剩余容量,";
                    dataLine += "循环次数,";
                    dataLine += "电芯状态,";
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#电芯电压mV,";
                    }
                    dataLine += "温感数量,";
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "电芯温度" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS温度" + i + " ℃,";
                    }
                    dataLine += "平衡状态,";
                    dataLine += "开关状态,";
                }
                else if (GloableValue.BMS_typeName == "BWBM-62xx" && EvteBex_BMS.MainScreen.mainScreen.radioButton4.Checked)
                {
                    dataLine = "记录编号,";
                    dataLine += "时间,";
                    dataLine += "电芯状态,";
                    dataLine += "电芯串数,";
                    dataLine += "电芯总压,";
                    dataLine += "总电流,";
                    dataLine += "剩余容量,";
                    dataLine += "总容量,";
                    dataLine += "循环次数,";
                    for (int i = 1; i < GloableValue.nbCell + 1; i++)
                    {
                        dataLine += i + "#电芯电压mV,";
                    }
                    for (int i = 1; i < GloableValue.nbThC + 1; i++)
                    {
                        dataLine += "电芯温度" + i + " ℃,";
                    }
                    for (int i = 1; i < GloableValue.nbThP + 1; i++)
                    {
                        dataLine += "MOS温度" + i + " ℃,";
                    }
                    dataLine += "最高电芯电压,";
                    dataLine += "最高电芯编号,";
                    dataLine += "最低电芯电压,";
                    dataLine += "最低电芯编号,";
                    dataLine += "电芯平均电压,";
                    dataLine += "均衡状态,";
                    dataLine += "开关状态";
                }
                SaveDataLineToCSV(dataLine, fullPath);
            }
            // SaveDataLineToCSV compares this returned header with its failed line to tell a
            // failed header write from a failed data write.
            return dataLine;
        }

        public static void CreateOldAlarmCSV(string fullPath)
        {
            FileInfo fi = new FileInfo(fullPath);
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            string dataLine = "";

            // A fixed four-column alarm header that does not depend on device type or language.
            dataLine = "报警类型,Pack组号,电芯编号,日期时间";

            SaveDataLineToCSV(dataLine, fullPath);
        }

        /// <summary>
        /// Opens the file, appends dataLine with a line break and closes the file on each call, so
        /// no handle stays open between lines.
        /// </summary>
        public static void SaveDataLineToCSV(string dataLine, string fullPath)  
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                // An existing file is appended to and a missing one is created. The header methods
                // rely on this, since their path may not exist yet.
                if (File.Exists(fullPath))
                {
                    fs = new FileStream(fullPath, FileMode.Append, FileAccess.Write);
                }
                else
                    fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write);

                // Encoding.Default is used for every line, so header and data lines in one file
                // share the same encoding.
                sw = new StreamWriter(fs, Encoding.Default);
                sw.WriteLine(dataLine);
            }
            catch (Exception)
            {
                // On a write failure of the data file, such as the file being locked by a
                // spreadsheet, a new file name is formed with a growing suffix, e.g.
                // "name-20240101" + "1" + ".csv". A fresh header is then written there, and then
                // the line that failed, unless that line was the header. If the new file also
                // fails, or another file failed, the error goes to the caller.
                if (fullPath != GloableValue.DataFileName || renaming) throw;
                // renaming is set before the header goes to the new file. When CreateRecordDataCSV
                // calls back into this method and that write also fails, the guard above rethrows
                // instead of starting a second rollover.
                renaming = true;
                try
                {
                    // Assigning GloableValue.DataFileName here means calls that still carry the
                    // old path no longer match it, so only the new file takes part in later
                    // rollovers. The name is savedDataFilePath, a Data folder, tempDataFileName, a
                    // dash, the date as yyyyMMdd and errori.
                    errori++;
                    GloableValue.DataFileName =
                    GloableValue.savedDataFilePath + "\\Data\\" + GloableValue.tempDataFileName + "-" + DateTime.Now.ToString("yyyyMMdd") + Convert.ToString(errori) + ".csv";
                    // CreateRecordDataCSV returns the header it wrote. When that equals dataLine,
                    // the failed write was the header itself, and writing it again would duplicate
                    // it.
                    if (CreateRecordDataCSV(GloableValue.DataFileName) != dataLine) SaveDataLineToCSV(dataLine, GloableValue.DataFileName);
                }
                finally
                {
                    // Cleared in finally, so a throw from the new file does not leave rollover
                    // disabled for later failures.
                    renaming = false;
                }
            }
            finally
            {
                // Closing the writer also closes the stream it wraps, and closing the stream again
                // is harmless. Both run after the catch block, even when it rethrows.
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Appends every row of dt without a header row. No exception is caught, so a failure
        /// reaches the caller after the file is closed.
        /// </summary>
        public static void SaveDataTableToCSV(DataTable dt, string fullPath)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                if (File.Exists(fullPath))
                {
                    fs = new FileStream(fullPath, FileMode.Append, FileAccess.Write);
                }
                else
                    fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write);

                sw = new StreamWriter(fs, Encoding.Default);

                // With no columns nothing is written, although the file has still been opened and,
                // if missing, created.
                if (dt.Columns.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string dataLine = "";
                        for (int k = 0; k < dt.Columns.Count; k++)
                        {
                            string tempStr = dt.Rows[i][k].ToString();
                            // Quotes are doubled first, then the field is wrapped in quotes if it
                            // holds a comma, quote, CR or LF. For example, the value a"b,c becomes
                            // a""b,c and then "a""b,c".
                            tempStr = tempStr.Replace("\"", "\"\"");
                            if (tempStr.Contains(',') || tempStr.Contains('\"')
                                || tempStr.Contains('\r') || tempStr.Contains('\n'))
                            {
                                tempStr = string.Format("\"{0}\"", tempStr);
                            }

                            dataLine += tempStr;
                            // A comma follows each field except the last, so a row with 5 columns
                            // has 4 separators and no trailing comma.
                            if (k < dt.Columns.Count - 1)
                            {
                                dataLine += ",";
                            }
                        }
                        sw.WriteLine(dataLine);
                    }
                }
            }
            finally
            {
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }
    }
}
