/*
 * Loads inclusive bounds for the form's parameters from an XML file and checks the current values
 * against them. openParamRange fills paired ...Arr arrays, with index 0 the minimum and index 1
 * the maximum. CompareRange reads those same arrays, so it should follow a load that returned 1.
 * While loading, some bounds are copied from other fields or computed from nbCell and voltage
 * fields, so those fields must be set first. Both methods show problems in English or Chinese,
 * chosen by EvteBex_BMS.MainScreen.mark, and return 1 or 0. Two grid handlers record one entered
 * cell value and round fixed rows on each timer tick.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace CSP_Monitor2
{
    public partial class ShowParamFrm : Form
    {
        /// <summary>
        /// 打开参数数据,从XML
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>1成功，0失败</returns>
        private int openParamRange(string fileName)
        {
            // The file is looked up in the process's current working directory, not the
            // executable's folder. The .xml extension is added here, so callers pass the bare
            // name: for fileName abc the path becomes the current directory followed by \abc.xml.
            String filePath = Environment.CurrentDirectory + "\\" + fileName + ".xml";
           
                // A missing file is reported and returns 0 without touching any range array, so
                // bounds from an earlier load stay in place.
                if (File.Exists(filePath))
                {
                    // A fresh document is built on each call, and nothing from it outlives the
                    // method except the parsed bounds written into the arrays.
                    XmlDocument _xml = new XmlDocument();
                    // With no resolver, loading does not fetch external resources such as DTDs or
                    // entities that the file refers to.
                    _xml.XmlResolver = null;
                    // position counts the child elements read so far, from 0. It
                    // picks which range array the values go into, so the meaning of each entry
                    // comes only from its order in the file, not from its name.
                    int position = 0;
                    try
                    {
                        // A malformed XML file lands in the catch below, which shows the "XML Data
                        // Error" message with position 0 and returns 0.
                        _xml.Load(filePath);
                        // The root element must be named paraGroup. If it is absent,
                        // SelectSingleNode returns null and the ChildNodes access throws. The
                        // catch below handles that with position still 0.
                        XmlNodeList nodeList = _xml.SelectSingleNode("paraGroup").ChildNodes;
                        // Every child of the root counts as one entry, in document order. With
                        // fewer than 47 entries the loop simply ends, the remaining arrays keep
                        // whatever they held before, and the method still returns 1.
                        foreach (XmlNode xn in nodeList)
                        {
                            // The cast assumes every child is an element. A comment or text node
                            // among the children throws InvalidCastException and ends the load at
                            // that position.
                            XmlElement xe = (XmlElement)xn;
                            // The bounds come from the inner text of each entry's second child
                            // node (index 1), and the first child is never read. An entry with
                            // fewer than two child nodes makes Item(1) return null, so the
                            // InnerText access throws. tempStr is a class member, not a local, and
                            // timer2_Tick also writes it.
                            tempStr = xe.ChildNodes.Item(1).InnerText;
                            // The text must have two comma-separated parts: str[0] becomes the
                            // lower bound and str[1] the upper bound. Text without a comma yields
                            // a single part, so str[1] throws IndexOutOfRangeException, and parts
                            // after the second are ignored. For text 7,16 in entry 0, nbCellArr
                            // becomes {7, 16}.
                            string[] str = tempStr.Split(',');
                            // Each case parses into the element type of its array, so the accepted
                            // text depends on that type. Byte.Parse rejects negatives and values
                            // above 255, and sbyte.Parse accepts only -128 to 127. Out-of-range or
                            // non-numeric text throws into the catch at the current position.
                            switch (position)
                            {
                                case 0://电芯串数
                                    nbCellArr[0] = Byte.Parse(str[0]);
                                    nbCellArr[1] = Byte.Parse(str[1]);
                                    break;
                                case 1://电芯温感总数
                                    nbThCArr[0] = Byte.Parse(str[0]);
                                    nbThCArr[1] = Byte.Parse(str[1]);
                                    break;
                                case 2://MOS管温感总数
                                    nbThPArr[0] = Byte.Parse(str[0]);
                                    nbThPArr[1] = Byte.Parse(str[1]);
                                    break;
                                case 3://贫态阻值
                                    rPoorArr[0] = Byte.Parse(str[0]);
                                    rPoorArr[1] = Byte.Parse(str[1]);
                                    break;
                                case 4://饱和态阻值
                                    rFullArr[0] = Byte.Parse(str[0]);
                                    // Here the upper bound is not a number but the name of a
                                    // public field of this form. Reflection reads that field's
                                    // current value, turns it into text and parses it as a byte,
                                    // so text 10,x gives {10, value of field x}. GetField finds
                                    // only public fields, so a missing or non-public name returns
                                    // null and GetValue throws. The bound is copied at load time
                                    // and does not follow later changes to the field.
                                    rFullArr[1] = Byte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 5://检流电阻
                                    // RsnArr is parsed as UInt16, so its bounds may go up to
                                    // 65535, unlike the byte entries before it.
                                    RsnArr[0] = UInt16.Parse(str[0]);
                                    RsnArr[1] = UInt16.Parse(str[1]);
                                    break;
                                case 6://MOS过温保护
                                    thPwrHPrtArr[0] = sbyte.Parse(str[0]);
                                    thPwrHPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 7://MOS过温保护释放
                                    thPwrHRlsArr[0] = sbyte.Parse(str[0]);
                                    // The same field-name lookup supplies the upper bound, but it
                                    // is parsed as sbyte, so the named field's value must fit in
                                    // -128 to 127 or the parse throws.
                                    thPwrHRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 8://MOS温差保护
                                    thPwrDPrtArr[0] = sbyte.Parse(str[0]);
                                    thPwrDPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 9:
                                    thPwrDRlsArr[0] = sbyte.Parse(str[0]);
                                    thPwrDRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 10://电芯充电过温保护
                                    thChgHPrtArr[0] = sbyte.Parse(str[0]);
                                    thChgHPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 11:
                                    thChgHRlsArr[0] = sbyte.Parse(str[0]);
                                    thChgHRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 12:
                                    thDsgHPrtArr[0] = sbyte.Parse(str[0]);
                                    thDsgHPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 13:
                                    thDsgHRlsArr[0] = sbyte.Parse(str[0]);
                                    thDsgHRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 14:
                                    thChgLPrtArr[0] = sbyte.Parse(str[0]);
                                    thChgLPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 15:
                                    // In this entry the field-name lookup supplies the lower bound
                                    // and the upper bound is a plain number. Which side holds a
                                    // name is fixed per case, so the file's text must match it or
                                    // the parse throws.
                                    thChgLRlsArr[0] = sbyte.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    thChgLRlsArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 16:
                                    thDsgLPrtArr[0] = sbyte.Parse(str[0]);
                                    thDsgLPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 17:
                                    thDsgLRlsArr[0] = sbyte.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    thDsgLRlsArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 18:
                                    thChgDPrtArr[0] = sbyte.Parse(str[0]);
                                    thChgDPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 19:
                                    thChgDRlsArr[0] = sbyte.Parse(str[0]);
                                    thChgDRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 20:
                                    thDsgDPrtArr[0] = sbyte.Parse(str[0]);
                                    thDsgDPrtArr[1] = sbyte.Parse(str[1]);
                                    break;
                                case 21:
                                    thDsgDRlsArr[0] = sbyte.Parse(str[0]);
                                    thDsgDRlsArr[1] = sbyte.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 22:
                                    // Entries 22 to 25 are parsed as double, so fractional bounds
                                    // such as 0.5,2 are accepted here but would throw in the
                                    // integer cases.
                                    iValidLArr[0] = double.Parse(str[0]);
                                    iValidLArr[1] = double.Parse(str[1]);
                                    break;
                                case 23:
                                    iValidHArr[0] = double.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    iValidHArr[1] = double.Parse(str[1]);
                                    break;
                                case 24:
                                    iChgActArr[0] = double.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    iChgActArr[1] = double.Parse(str[1]);
                                    break;
                                case 25:
                                    iDsgActArr[0] = double.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    iDsgActArr[1] = double.Parse(str[1]);
                                    break;
                                case 26:
                                    // uint.Parse of the referenced field's text throws if that
                                    // field currently holds a negative or fractional value. Its
                                    // ToString output must be a plain non-negative integer.
                                    iChgThrldArr[0] = uint.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    iChgThrldArr[1] = uint.Parse(str[1]);
                                    break;
                                case 27:
                                    iDsgThrldArr[0] = uint.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    iDsgThrldArr[1] = uint.Parse(str[1]);
                                    break;
                                case 28:
                                    // Entries 28 to 30 are plain ushort bounds, so negative text
                                    // or values above 65535 throw.
                                    vValidLArr[0] = ushort.Parse(str[0]);
                                    vValidLArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 29:
                                    vValidDArr[0] = ushort.Parse(str[0]);
                                    vValidDArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 30:
                                    vPwrDownArr[0] = ushort.Parse(str[0]);
                                    vPwrDownArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 31:
                                    // Entries 31 to 34 hold arithmetic expressions rather than
                                    // numbers. The tokens vCHPrt and nbCell are replaced by the
                                    // current values of those fields, and DataTable.Compute
                                    // evaluates the resulting text. For vCHPrt*nbCell with vCHPrt
                                    // 4200 and nbCell 13, the text becomes 4200*13 and the bound
                                    // is 54600.
                                    String expression = str[0];
                                    // Replace is plain substring substitution. vCHPrt is swapped
                                    // in before nbCell, and each token is replaced wherever it
                                    // appears in the text.
                                    expression = expression.Replace("vCHPrt", vCHPrt.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    // The DataTable serves only to use Compute as an expression
                                    // evaluator. The empty filter argument means no rows are
                                    // involved.
                                    DataTable table = new DataTable();
                                    object result = table.Compute(expression, "");
                                    // Compute returns an object, so the result goes through
                                    // ToString and double.Parse to fill the array. An expression
                                    // that cannot be parsed or evaluated throws into the catch.
                                    vVHPrtArr[0] = double.Parse(result.ToString());
                                    // The upper bound is evaluated the same way from str[1], with
                                    // the same field values substituted.
                                    expression = str[1];
                                    expression = expression.Replace("vCHPrt", vCHPrt.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVHPrtArr[1] = double.Parse(result.ToString());
                                    break;
                                case 32:
                                    expression = str[0];
                                    // Same as entry 31 but substituting vCHRls. The values are
                                    // read at load time, so vCHRls and nbCell must already hold
                                    // the values these bounds should be built from.
                                    expression = expression.Replace("vCHRls", vCHRls.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVHRlsArr[0] = double.Parse(result.ToString());
                                    expression = str[1];
                                    expression = expression.Replace("vCHRls", vCHRls.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVHRlsArr[1] = double.Parse(result.ToString());
                                    break;
                                case 33:
                                    expression = str[0];
                                    // Here the substituted voltage token is vCLPrt, together with
                                    // nbCell.
                                    expression = expression.Replace("vCLPrt", vCLPrt.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVLPrtArr[0] = double.Parse(result.ToString());
                                    expression = str[1];
                                    expression = expression.Replace("vCLPrt", vCLPrt.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVLPrtArr[1] = double.Parse(result.ToString());
                                    break;
                                case 34:
                                    expression = str[0];
                                    // Here the substituted voltage token is vCLRls, together with
                                    // nbCell.
                                    expression = expression.Replace("vCLRls", vCLRls.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVLRlsArr[0] = double.Parse(result.ToString());
                                    expression = str[1];
                                    expression = expression.Replace("vCLRls", vCLRls.ToString());
                                    expression = expression.Replace("nbCell", nbCell.ToString());
                                    table = new DataTable();
                                    result = table.Compute(expression, "");
                                    vVLRlsArr[1] = double.Parse(result.ToString());
                                    break;
                                case 35:
                                    // From here on the bounds are again plain numbers or field
                                    // names. This entry is plain and is parsed as ushort.
                                    vCHPrtArr[0] = ushort.Parse(str[0]);
                                    vCHPrtArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 36:
                                    vCHRlsArr[0] = ushort.Parse(str[0]);
                                    vCHRlsArr[1] = ushort.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 37:
                                    vCLPrtArr[0] = ushort.Parse(str[0]);
                                    vCLPrtArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 38:
                                    vCLRlsArr[0] = ushort.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    vCLRlsArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 39:
                                    vBlsEnArr[0] = ushort.Parse(str[0]);
                                    vBlsEnArr[1] = ushort.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 40:
                                    vBlsDiffArr[0] = ushort.Parse(str[0]);
                                    vBlsDiffArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 41:
                                    v90Arr[0] = ushort.Parse(str[0]);
                                    v90Arr[1] = ushort.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 42:
                                    v07Arr[0] = ushort.Parse(this.GetType().GetField(str[0]).GetValue(this).ToString());
                                    v07Arr[1] = ushort.Parse(str[1]);
                                    break;
                                case 43:
                                    // cRemainArr is parsed with float.Parse, and its upper bound
                                    // comes from the named field's current value.
                                    cRemainArr[0] = float.Parse(str[0]);
                                    cRemainArr[1] = float.Parse(this.GetType().GetField(str[1]).GetValue(this).ToString());
                                    break;
                                case 44:
                                    cDesignArr[0] = ushort.Parse(str[0]);
                                    cDesignArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 45:
                                    tAONormalArr[0] = ushort.Parse(str[0]);
                                    tAONormalArr[1] = ushort.Parse(str[1]);
                                    break;
                                case 46:
                                    tAOPwrDownArr[0] = ushort.Parse(str[0]);
                                    tAOPwrDownArr[1] = ushort.Parse(str[1]);
                                    break;
                                // Positions beyond 46 match no case and are skipped, but position
                                // still advances for them.
                                default:
                                    break;
                            }
                            // position advances only after an entry is fully stored. When a parse
                            // fails, the message shows the position of the failing entry.
                            position++;
                        }
                    }
                    catch
                    {
                        // Any exception from the load, the node access, the split or a parse ends
                        // up here. Values already stored by earlier entries are kept, so after a
                        // failure the arrays can hold a mix of new and old bounds.
                        if (EvteBex_BMS.MainScreen.mark == 1)
                        {
                            // position is joined directly to the front of the text, so a failure
                            // at entry 5 shows 5XML Data Error！ with no separator.
                            MessageBox.Show(position + "XML Data Error！");
                        }
                        else
                        {
                            MessageBox.Show(position + "XML参数不对！");
                        }
                        return 0;
                    }
                    // Reached only when every entry was handled without an exception.
                    return 1;
                }
                else
                {
                    // mark equal to 1 selects the English text, and any other value selects the
                    // Chinese text. Every message in this file follows the same rule.
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        MessageBox.Show("Parameter file does not exist ！");
                    }
                    else
                    {
                        MessageBox.Show("参数文件不存在");
                    }                    
                    return 0;
                }
            
        }
        /// <summary>
        /// 比较参数范围是否正确
        /// </summary>
        /// <returns>1范围正确，0范围不正确</returns>
        private int CompareRange()
        {
            try
            {
                // Every check below runs even after an earlier one fails, appending one line per
                // out-of-range value, so the user sees all problems in a single message box.
                String strInfo = "";
                // Each check is inclusive at both ends, so a value equal to either bound passes.
                // For nbCellArr {7, 16}, nbCell 16 passes and 17 adds a line. If a lower bound is
                // greater than its upper bound, every value fails that check.
                if (nbCell < nbCellArr[0] || nbCell > nbCellArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Cores total Error！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电池串数范围不正确！\r\n";
                    }
                }
                if (nbThC < nbThCArr[0] || nbThC > nbThCArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + " Thalposis total Error！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯温感数量范围不正确！\r\n";
                    }
                }
                if (nbThP < nbThPArr[0] || nbThP > nbThPArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + " MOSFET Thalposis total Error！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "MOSFET温感数量范围不正确！！\r\n";
                    }
                }
                if (rPoor < rPoorArr[0] || rPoor > rPoorArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + " MOSFET Thalposis total Error！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "贫态电阻参数不正确！！\r\n";
                    }
                }
                if (rFull < rFullArr[0] || rFull > rFullArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Saturated core impedance data Error ！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "饱电态电芯阻抗范围不正确！！\r\n";
                    }
                }
                if (Rsn < RsnArr[0] || Rsn > RsnArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Current detection resistance data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "检流电阻阻值范围不正确！！\r\n";
                    }
                }
                // The temperature checks compare against sbyte bounds, so the limits loaded for
                // them lie within -128 to 127.
                if (thPwrHPrt < thPwrHPrtArr[0] || thPwrHPrt > thPwrHPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "MOSFET Overtemperature protection Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "MOSFET过温保护点范围不正确！！\r\n";
                    }
                }
                if (thPwrHRls < thPwrHRlsArr[0] || thPwrHRls > thPwrHRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "MOSFET Overtemperature protection release Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "MOSFET过温保护释放点范围不正确！！\r\n";
                    }
                }
                if (thPwrDPrt < thPwrDPrtArr[0] || thPwrDPrt > thPwrDPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "MOSFET Temperature protection range data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "MOSFET温差保护点范围不正确！！\r\n";
                    }
                }
                if (thPwrDRls < thPwrDRlsArr[0] || thPwrDRls > thPwrDRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "MOSFET Temperature protection range release data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "MOSFET温差保护释放点范围不正确！！\r\n";
                    }
                }

                if (thChgHPrt < thChgHPrtArr[0] || thChgHPrt > thChgHPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charging overtemperature protection  Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电过温保护点范围不正确！！\r\n";
                    }
                }
                if (thChgHRls < thChgHRlsArr[0] || thChgHRls > thChgHRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charging overtemperature protection release Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电过温保护释放点范围不正确！！\r\n";
                    }
                }
                if (thDsgHPrt < thDsgHPrtArr[0] || thDsgHPrt > thDsgHPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharging overtemperature protection  Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电过温保护点范围不正确！！\r\n";
                    }
                }
                if (thDsgHRls < thDsgHRlsArr[0] || thDsgHRls > thDsgHRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharging overtemperature protection release Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电过温保护释放点范围不正确！！\r\n";
                    }
                }

                if (thChgLPrt < thChgLPrtArr[0] || thChgLPrt > thChgLPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charging under-temperature protection  Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电低温保护点范围不正确！！\r\n";
                    }
                }
                if (thChgLRls < thChgLRlsArr[0] || thChgLRls > thChgLRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charging under-temperature protection release Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电低温保护释放点范围不正确！！\r\n";
                    }
                }
                if (thDsgLPrt < thDsgLPrtArr[0] || thDsgLPrt > thDsgLPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharging under-temperature protection  Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电低温保护点范围不正确！！\r\n";
                    }
                }
                if (thDsgLRls < thDsgLRlsArr[0] || thDsgLRls > thDsgLRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharging under-temperature protection release Data Error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电低温保护释放点范围不正确！！\r\n";
                    }
                }

                if (thChgDPrt < thChgDPrtArr[0] || thChgDPrt > thChgDPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charge temperature difference protection Data Error ！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电温差保护点范围不正确！！\r\n";
                    }
                }
                if (thChgDRls < thChgDRlsArr[0] || thChgDRls > thChgDRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core charge temperature difference protection release Data Error ！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯充电温差保护释放点范围不正确！！\r\n";
                    }
                }
                if (thDsgDPrt < thDsgDPrtArr[0] || thDsgDPrt > thDsgDPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharge temperature difference protection Data Error ！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电温差保护点范围不正确！！\r\n";
                    }
                }
                if (thDsgDRls < thDsgDRlsArr[0] || thDsgDRls > thDsgDRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core discharge temperature difference protection release Data Error ！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯放电温差保护释放点范围不正确！！\r\n";
                    }
                }

                // The current checks compare against the double and uint bounds loaded from
                // entries 22 to 27.
                if (iValidL < iValidLArr[0] || iValidL > iValidLArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Current effective threshold - low data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电流有效阀值---低点范围不正确！！\r\n";
                    }
                }
                if (iValidH < iValidHArr[0] || iValidH > iValidHArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Current effective threshold - high data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电流有效阀值---高点范围不正确！！\r\n";
                    }
                }
                if (iChgAct < iChgActArr[0] || iChgAct > iChgActArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + " Charge overcurrent  analysis data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "充电过流分析激活点范围不正确！！\r\n";
                    }
                }
                if (iDsgAct < iDsgActArr[0] || iDsgAct > iDsgActArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + " Disharge overcurrent  analysis data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "放电过流分析激活点范围不正确！！\r\n";
                    }
                }
                if (iChgThrld < iChgThrldArr[0] || iChgThrld > iChgThrldArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Charge overcurrent effective thershold data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "充电过流阀值范围不正确！！\r\n";
                    }
                }
                if (iDsgThrld < iDsgThrldArr[0] || iDsgThrld > iDsgThrldArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Discharge overcurrent effective thershold data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "放电过流阀值范围不正确！！\r\n";
                    }
                }
                if (vValidL < vValidLArr[0] || vValidL > vValidLArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Voltage effective threshold-under-voltage thershold data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电压有效阀值---低压阀值范围不正确！！\r\n";
                    }
                }
                if (vValidD < vValidDArr[0] || vValidD > vValidDArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Voltage effective threshold-difference thershold data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电压有效阀值---压差阀值范围不正确！！\r\n";
                    }
                }
                if (vPwrDown < vPwrDownArr[0] || vPwrDown > vPwrDownArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Power down protection data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "掉电保护电压范围不正确！！\r\n";
                    }
                }
                // vVHPrt is multiplied by 1000 before the comparison, so the bounds in vVHPrtArr
                // are in that scaled unit. With vVHPrt 54.5 the compared value is 54500, which
                // passes for bounds {40000, 54600}.
                if ((vVHPrt * 1000) < vVHPrtArr[0] || (vVHPrt * 1000) > vVHPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core total overvoltage protection data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "总压过压保护点范围不正确！！\r\n";
                    }
                }
                // The same factor of 1000 applies to this and the next two comparisons.
                if ((vVHRls * 1000) < vVHRlsArr[0] || (vVHRls * 1000) > vVHRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core total overvoltage protection release data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "总压过压保护释放点范围不正确！！\r\n";
                    }
                }
                if ((vVLPrt * 1000) < vVLPrtArr[0] || (vVLPrt * 1000) > vVLPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core ubder-voltage protection data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "总压欠压保护点范围不正确！！\r\n";
                    }
                }
                if ((vVLRls * 1000) < vVLRlsArr[0] || (vVLRls * 1000) > vVLRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core ubder-voltage protection release data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "总压欠压保护释放点范围不正确！！\r\n";
                    }
                }

                // The cell-level voltages from here on are compared unscaled, unlike the four
                // checks above.
                if (vCHPrt < vCHPrtArr[0] || vCHPrt > vCHPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core overvoltage protection data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯过压保护点范围不正确！！\r\n";
                    }
                }
                if (vCHRls < vCHRlsArr[0] || vCHRls > vCHRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Core overvoltage protection release data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯过压保护释放点范围不正确！！\r\n";
                    }
                }
                if (vCLPrt < vCLPrtArr[0] || vCLPrt > vCLPrtArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Under-voltage protection data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯欠压保护点范围不正确！！\r\n";
                    }
                }
                if (vCLRls < vCLRlsArr[0] || vCLRls > vCLRlsArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Under-voltage protection release data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电芯欠压保护释放点范围不正确！！\r\n";
                    }
                }
                if (vBlsEn < vBlsEnArr[0] || vBlsEn > vBlsEnArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Equalization voltage poweron data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "均衡开启电压范围不正确！！\r\n";
                    }
                }
                if (vBlsDiff < vBlsDiffArr[0] || vBlsDiff > vBlsDiffArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Equalization voltage difference data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "均衡压差范围不正确！！\r\n";
                    }
                }
                // When GloableValue.Typenum is 1, the v90, v07 and cRemain checks are skipped.
                // Their bounds from entries 41 to 43 are still loaded but not applied.
                if(GloableValue.Typenum!=1)
                {
                    if (v90 < v90Arr[0] || v90 > v90Arr[1])
                    {
                        if (EvteBex_BMS.MainScreen.mark == 1)
                        {
                            strInfo = strInfo + "Power analysis correction -high  data error！！\r\n";
                        }
                        else
                        {
                            strInfo = strInfo + "电量分析校正点---高点范围不正确！！\r\n";
                        }
                    }
                    if (v07 < v07Arr[0] || v07 > v07Arr[1])
                    {
                        if (EvteBex_BMS.MainScreen.mark == 1)
                        {
                            strInfo = strInfo + "Power analysis correction -low  data error！！\r\n";
                        }
                        else
                        {
                            strInfo = strInfo + "电量分析校正点---低点范围不正确！！\r\n";
                        }
                    }
                    if (cRemain < cRemainArr[0] || cRemain > cRemainArr[1])
                    {
                        if (EvteBex_BMS.MainScreen.mark == 1)
                        {
                            strInfo = strInfo + "Battery pack capacity data error！！\r\n";
                        }
                        else
                        {
                            strInfo = strInfo + "电池组出厂容量范围不正确！！\r\n";
                        }
                    }
                }
                
                // cDesign and the two delay checks after it run for every Typenum.
                if (cDesign < cDesignArr[0] || cDesign > cDesignArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Battery pack design capacity range data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "电池组设计容量范围不正确！！\r\n";
                    }
                }
                if (tAONormal < tAONormalArr[0] || tAONormal > tAONormalArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Normal automatic shutdown delay data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "正常状态自动关机延时范围不正确！！\r\n";
                    }
                }
                // The value compared here is tAOPwrDown0, checked against the bounds loaded into
                // tAOPwrDownArr from entry 46.
                if (tAOPwrDown0 < tAOPwrDownArr[0] || tAOPwrDown0 > tAOPwrDownArr[1])
                {
                    if (EvteBex_BMS.MainScreen.mark == 1)
                    {
                        strInfo = strInfo + "Undervoltage automatic shutdown data error！！\r\n";
                    }
                    else
                    {
                        strInfo = strInfo + "欠压状态自动关机延时范围不正确！！\r\n";
                    }
                }
                // An empty strInfo means every check passed. Otherwise all collected lines are
                // shown together and 0 is returned.
                if (strInfo != "")
                {
                    MessageBox.Show(strInfo);
                    return 0;
                }
            }
            catch
            {
                // An exception during the checks is reported with one generic message. Lines
                // already gathered in strInfo are not shown, because strInfo lives only inside the
                // try.
                if (EvteBex_BMS.MainScreen.mark == 1)
                {
                    MessageBox.Show("Data Error！");
                }
                else
                {
                    MessageBox.Show("数据范围不对！");
                }
                return 0;
            }
            // Reached only when no check failed and nothing threw.
            return 1;
        }

        /// <summary>
        /// Stores the value of the cell at row 0, column 2 in oldCell when the user enters that
        /// cell.
        /// </summary>
        private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // With exactly 59 rows the handler records nothing, so oldCell keeps its previous
            // value.
            if (dataGridView1.RowCount != 59)
            {
                // Entering any other cell leaves oldCell unchanged.
                if (e.RowIndex == 0 && e.ColumnIndex == 2)
                {
                    try
                    {
                        String tempStr;
                        // A null cell value makes ToString throw, and text that is not a number
                        // makes double.Parse throw. Both land in the catch.
                        tempStr = dataGridView1[e.ColumnIndex, e.RowIndex].Value.ToString();
                        oldCell = double.Parse(tempStr);
                    }
                    catch
                    {
                        // On any failure oldCell is set to 0 rather than left holding an earlier
                        // value.
                        oldCell = 0;
                    }
                }
            }
        }

        /// <summary>
        /// On each tick of timer2, rewrites fixed rows of column 2 with their values rounded to two
        /// decimal places. Rows 39 to 42 are used when the BMS type name is BWBM-614, and rows 37
        /// to 40 otherwise.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
             // The comparison is exact and case-sensitive, so any other spelling takes the else
             // branch.
             if(GloableValue.BMS_typeName=="BWBM-614")
            {
 
             try
                     {
                         // Each row has its own try, so a null cell, non-numeric text or a grid
                         // with too few rows skips only that row. The exception is discarded
                         // without any message.
                         tempStr = dataGridView1.Rows[39].Cells[2].Value.ToString();
                         // Decimal.Round with no mode argument uses banker's rounding, so 2.125
                         // becomes 2.12 and 2.135 becomes 2.14. A value with fewer decimals keeps
                         // them, so 3.1 stays 3.1.
                         Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                         // The cell is written back as text on every tick, even when its value was
                         // already rounded.
                         dataGridView1.Rows[39].Cells[2].Value = rounded.ToString();
                     }
                     catch
                     { }

              try
               {
                   tempStr = dataGridView1.Rows[40].Cells[2].Value.ToString();
                   Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                   dataGridView1.Rows[40].Cells[2].Value = rounded.ToString();
               }
               catch
               { }

               try
               {
                   tempStr = dataGridView1.Rows[41].Cells[2].Value.ToString();
                   Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                   dataGridView1.Rows[41].Cells[2].Value = rounded.ToString();
               }
               catch
               { }

               try
               {
                   tempStr = dataGridView1.Rows[42].Cells[2].Value.ToString();
                   Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                   dataGridView1.Rows[42].Cells[2].Value = rounded.ToString();
               }
               catch
               { }
  
           } else
            {
                 // Same per-row rounding as the branch above, two rows earlier than in the
                 // BWBM-614 layout.
                 try
                  {
                      tempStr = dataGridView1.Rows[37].Cells[2].Value.ToString();
                      Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                      dataGridView1.Rows[37].Cells[2].Value = rounded.ToString();
                  }
                  catch
                  { }
                   try
                  {
                      tempStr = dataGridView1.Rows[38].Cells[2].Value.ToString();
                      Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                      dataGridView1.Rows[38].Cells[2].Value = rounded.ToString();
                  }
                  catch
                  { }
                  try
                  {
                      tempStr = dataGridView1.Rows[39].Cells[2].Value.ToString();
                      Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                      dataGridView1.Rows[39].Cells[2].Value = rounded.ToString();
                  }
                  catch
                  { }

                  try
                  {
                      tempStr = dataGridView1.Rows[40].Cells[2].Value.ToString();
                      Decimal rounded = Decimal.Round(Decimal.Parse(tempStr), 2);
                      dataGridView1.Rows[40].Cells[2].Value = rounded.ToString();
                  }
                  catch
                  { }
            }
        }
          
        
    } //公共类
}//命名空间
