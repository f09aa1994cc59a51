/*
 * Shows a battery management unit's parameters in two grids and moves them between XML files, the
 * serial link and an Excel export: dataGridView1 holds numeric values with units, and
 * dataGridView2 holds on/off switches. A read clears the grids, clicks the main screen's button24
 * and starts timer1. timer1 waits for a reply whose third byte is 0x01, lays out the rows from the
 * default XML file for the current BMS type, and then overwrites values and switch states from the
 * reply data. Download parses the first 47 value cells into public fields by name, checks them
 * with openParamRange and CompareRange, and sends every value and switch bit as one text frame.
 * Row order links grid, field list and wire data, since row k carries value k, so both grids are
 * made unsortable.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using ComTest;
using EvteBex_BMS;
using EvteBex_BMS.SerialAssist;

namespace CSP_Monitor2
{
    public partial class ShowParamFrm : Form
    {
        /// <summary>
        /// Set to the loaded instance in ShowParamFrm_Load, so it is null until a form has loaded
        /// and afterwards points at the most recently loaded one; other code can reach the public
        /// grids, combo box and text box through it.
        /// </summary>
        public static ShowParamFrm ShowFrm;
        public string tempStr;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label LblLine;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        public System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabPage tabPage2;
        public System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        public System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox textBox1;
        public System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Panel PnlButtonArea;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewComboBoxColumn 状态;
        private System.Windows.Forms.DataGridViewComboBoxColumn 功能;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared by openXML and button2_Click. The Open dialog stores the chosen file here, and
        /// openXML replaces it only for the two known BMS types. For any other type openXML reuses
        /// the last opened file, or the initial empty string, which fails File.Exists and shows the
        /// missing-file message.
        /// </summary>
        private string xml_FilePath = "";
        bool readBtnFlag = false;
        //工程参数
        /// <summary>
        /// 从机配置
        /// </summary>
        double oldCell = 0, newCell = 0;
        //需高压操作

        public byte[] nbCellArr = new byte[2]; //串联电池数

        public byte[] nbThCArr = new byte[2]; //充电温度传感器数

        public byte[] nbThPArr = new byte[2]; //放电温度传感器数

        //需低压操作
        public byte[] funcArr = new byte[2]; //功能选项

        public byte[] rPoorArr = new byte[2]; //差流前几大

        public byte[] rFullArr = new byte[2]; //直流内阻前几大

        public ushort[] RsnArr = new ushort[2];//采样阻值
        //需高压操作

        public sbyte[] thPwrHPrtArr = new sbyte[2]; //低于关机温度

        public sbyte[] thPwrHRlsArr = new sbyte[2]; //低于开机温度

        public sbyte[] thPwrDPrtArr = new sbyte[2]; //超过开机温度

        public sbyte[] thPwrDRlsArr = new sbyte[2]; //超过关机温度

        public sbyte[] thChgHPrtArr = new sbyte[2]; //高温充电保护温度

        public sbyte[] thChgHRlsArr = new sbyte[2]; //高温充电告警温度

        public sbyte[] thDsgHPrtArr = new sbyte[2]; //高温放电保护温度

        public sbyte[] thDsgHRlsArr = new sbyte[2]; //高温放电告警温度

        public sbyte[] thChgLPrtArr = new sbyte[2]; //低温充电保护温度

        public sbyte[] thChgLRlsArr = new sbyte[2]; //低温充电告警温度

        public sbyte[] thDsgLPrtArr = new sbyte[2]; //低温放电保护温度

        public sbyte[] thDsgLRlsArr = new sbyte[2]; //低温放电告警温度

        public sbyte[] thChgDPrtArr = new sbyte[2]; //充电温差保护

        public sbyte[] thChgDRlsArr = new sbyte[2]; //充电温差告警

        public sbyte[] thDsgDPrtArr = new sbyte[2]; //放电温差保护

        public sbyte[] thDsgDRlsArr = new sbyte[2]; //放电温差告警
        //需低压操作
        public ushort[] zroCrntArr = new ushort[2]; //电流零点


        public ushort[] crntScaleArr = new ushort[2]; //电流系数

        public double[] iValidLArr = new double[2]; //充电电流有效下限


        public double[] iValidHArr = new double[2]; //放电电流有效下限


        public double[] iChgActArr = new double[2]; //充电电流激活


        public double[] iDsgActArr = new double[2]; //放电电流激活


        public uint[] iChgThrldArr = new uint[2]; //充电电流保护门限


        public uint[] iDsgThrldArr = new uint[2]; //放电电流保护门限


        public ushort[] voltScaleArr = new ushort[2]; //电压系数


        public ushort[] vValidLArr = new ushort[2]; //电压有效下限


        public ushort[] vValidDArr = new ushort[2]; //电压点击检测有效下限


        public ushort[] vPwrDownArr = new ushort[2]; //自动关机电压点


        public double[] vVHPrtArr = new double[2]; //单片过压保护

        public double[] vVHRlsArr = new double[2]; //单片过压告警

        public double[] vVLPrtArr = new double[2]; //单片欠压保护

        public double[] vVLRlsArr = new double[2]; //单片欠压告警

        public double[] vCHPrtArr = new double[2]; //充电电压保护

        public double[] vCHRlsArr = new double[2]; //充电电压告警

        public ushort[] vCLPrtArr = new ushort[2]; //放电电压保护

        public ushort[] vCLRlsArr = new ushort[2]; //放电电压告警

        public ushort[] vBlsEnArr = new ushort[2]; //均衡开启电压

        public ushort[] vBlsDiffArr = new ushort[2]; //均衡启动压差

        public ushort[] v90Arr = new ushort[2]; //90%SOC对应电压点

        public ushort[] v07Arr = new ushort[2]; //7%SOC对应电压点

        public float[] cRemainArr = new float[2]; //剩余容量

        public float[] cDesignArr = new float[2]; //满充容量

        public ushort[] tAONormalArr = new ushort[2]; //正常关机时间

        public ushort[] tAOPwrDownArr = new ushort[2]; //低压关机时间

        public byte[,] paramRangeArr = new byte[60, 2];

        ///////////////////////////////////////

        public byte nbCell = 0; //串联电池数

        public byte nbThC = 0; //充电温度传感器数

        public byte nbThP = 0; //放电温度传感器数


        //功能选项
        public byte func = 0;
        //差流前几大
        public byte rPoor = 0;
        //直流内阻前几大    
        public byte rFull = 0;

        public ushort Rsn = 0; //采样阻值

        public uint sn = 0; //从机ID

        ////////////////////////////////////////

        public sbyte thPwrHPrt = 0; //低于关机温度

        public sbyte thPwrHRls = 0; //低于开机温度


        public sbyte thPwrDPrt = 0; //超过开机温度


        public sbyte thPwrDRls = 0; //超过关机温度


        public sbyte thChgHPrt = 0; //高温充电保护温度


        public sbyte thChgHRls = 0; //高温充电告警温度


        public sbyte thDsgHPrt = 0; //高温放电保护温度


        public sbyte thDsgHRls = 0; //高温放电告警温度


        public sbyte thChgLPrt = 0; //低温充电保护温度


        public sbyte thChgLRls = 0; //低温充电告警温度


        public sbyte thDsgLPrt = 0; //低温放电保护温度


        public sbyte thDsgLRls = 0; //低温放电告警温度


        public sbyte thChgDPrt = 0; //充电温差保护


        public sbyte thChgDRls = 0; //充电温差告警


        public sbyte thDsgDPrt = 0; //放电温差保护


        public sbyte thDsgDRls = 0; //放电温差告警

        ////////////////////////////////////////

        public ushort zroCrnt = 0; //电流零点


        public ushort crntScale = 0; //电流系数


        public double iValidL = 0; //充电电流有效下限


        public double iValidH = 0; //放电电流有效下限


        /// <summary>
        /// Typed ushort, so on download the text in its row must parse as a whole number from 0 to
        /// 65535; "1.5" or "-1" throws inside Convert.ChangeType and aborts the whole download with
        /// the range message.
        /// </summary>
        public ushort iChgAct = 0; //充电电流激活


        public ushort iDsgAct = 0; //放电电流激活


        public uint iChgThrld = 0; //充电电流保护门限


        public uint iDsgThrld = 0; //放电电流保护门限


        ////////////////////////////////////////

        public ushort voltScale = 0; //电压系数


        public ushort vValidL = 0; //电压有效下限


        public ushort vValidD = 0; //电压点击检测有效下限


        public ushort vPwrDown = 0; //自动关机电压点

        /// <summary>
        /// Typed double, so its row accepts a fraction such as 4.25 on download, while ushort
        /// fields like vCHPrt below reject the same text.
        /// </summary>
        public double vVHPrt = 0; //单片过压保护
        public double vVHRls = 0; //单片过压告警
        public double vVLPrt = 0; //单片欠压保护
        public double vVLRls = 0; //单片欠压告警
        public ushort vCHPrt = 0; //充电电压保护
        public ushort vCHRls = 0; //充电电压告警
        public ushort vCLPrt = 0; //放电电压保护
        public ushort vCLRls = 0; //放电电压告警
        public ushort vBlsEn = 0; //均衡开启电压
        public ushort vBlsDiff = 0; //均衡启动压差

        public ushort v90 = 0; //90%SOC对应电压点

        public ushort v07 = 0; //7%SOC对应电压点

        public ushort v071 = 0; //7%SOC对应电压点
        public ushort v072 = 0; //7%SOC对应电压点
        public ushort v073 = 0; //7%SOC对应电压点

        public double cRemain = 0; //剩余容量

        public double cDesign = 0; //满充容量

        ////////////////////////////////////////

        public ushort tAONormal = 0; //正常关机时间

        public ushort tAOPwrDown = 0; //低压关机时间
        /// <summary>
        /// Filled from parameter row 46 on download; tAOPwrDown on the line above is not in that
        /// field list and keeps its value.
        /// </summary>
        public ushort tAOPwrDown0 = 0; //低压关机时间
        int num = 0;

        public ShowParamFrm()
        {
            // The handlers are attached only after InitializeComponent, so the image-column filter
            // sees only columns added to dataGridView2 later, not those the designer created.
            InitializeComponent();
            dataGridView2.ColumnAdded += new DataGridViewColumnEventHandler(data_ColumnAdded);
            this.dataGridView2.DataError += new DataGridViewDataErrorEventHandler(dataGridView2_dataerr);
        }
        void dataGridView2_dataerr(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError keeps the grid from showing its default error dialog when a cell
            // value does not fit its column; setting Cancel stops the failing operation instead.
            e.Cancel = true;
        }
        private void data_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.CellType ==
                typeof(DataGridViewImageCell))
            {
                this.dataGridView2.Columns.Remove(e.Column);
            }
        }
        void formMain_SendEvent(string msg)
        {
            try
            {
            }
            catch
            {
            }
        }


        private void ShowParamFrm_Load(object sender, EventArgs e)
        {
            // The material group box is shown only when the main screen's cust_flag is set.
            if (MainScreen.cust_flag) groupBox1.Visible = true; else groupBox1.Visible = false;
            ShowFrm = this;
            // mark equal to 1 selects English captions; any other value gives Chinese. Download,
            // read and save messages elsewhere in the form make the same check.
            if (MainScreen.mark == 1)
            {
                ShowFrm.Text = "Parameter management ";
                this.tabPage1.Text = "Parameter";
                this.tabPage2.Text = "Switch";
                this.tabPage3.Text = "Other";
                this.button2.Text = "Open";
                this.button1.Text = "Read";
                this.button3.Text = "Save";
                this.button4.Text = "Download";
                this.button5.Text = "Export";
                label1.Text = "Type ：";
                groupBox1.Text = "Please choose material";
                dataGridView1.Columns[0].HeaderText = "Number";
                dataGridView1.Columns[1].HeaderText = "Name";
                dataGridView1.Columns[2].HeaderText = "Value";
                dataGridView1.Columns[3].HeaderText = "Unit";
                dataGridView2.Columns[0].HeaderText = "Number";
                dataGridView2.Columns[1].HeaderText = "Name";
                dataGridView2.Columns[2].HeaderText = "Status";
                dataGridView2.Columns[3].HeaderText = "Function";
                // Items are appended in the same order in both languages, so index 1 is the second
                // material (Lithium or 铁锂) either way.
                comboBox1.Items.AddRange(new object[] { "Ternary", "Lithium","LTO" });
            }
            else
            {
                ShowFrm.Text = "参数管理";
                this.tabPage1.Text = "数值参数";
                this.tabPage2.Text = "功能开关";
                this.tabPage3.Text = "其他参数";
                this.button2.Text = "打开";
                this.button1.Text = "读取";
                this.button3.Text = "保存";
                button4.Text = "下载";
                button5.Text = "导出";
                label1.Text = "型号 ：";
                groupBox1.Text = "请选择材质";
                dataGridView1.Columns[0].HeaderText = "序号";
                dataGridView1.Columns[1].HeaderText = "名称";
                dataGridView1.Columns[2].HeaderText = "数值";
                dataGridView1.Columns[3].HeaderText = "单位";
                dataGridView2.Columns[0].HeaderText = "序号";
                dataGridView2.Columns[1].HeaderText = "名称";
                dataGridView2.Columns[2].HeaderText = "状态";
                dataGridView2.Columns[3].HeaderText = "功能";
                comboBox1.Items.AddRange(new object[] { "三元", "铁锂", "钛酸锂" });
            }

            if (GloableValue.BMS_typeName == "BWP-JZBJ")
            {
                // For BWP-JZBJ the second material is preselected; the radioButton4 check below
                // can clear it again.
                comboBox1.SelectedIndex = 1;
            }
            if (MainScreen.mainScreen.radioButton4.Checked)
            {
                // Clears the shown text whenever the main screen's radioButton4 is checked; the
                // read button repeats this check.
                comboBox1.Text = null;
            }

            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Sorting would reorder rows, and timer1_Tick and button4_Click both match row k
                // to value k of the reply or the field list, so the grids stay in file order.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewColumn column in dataGridView2.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

        }
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }


        /// <summary>
        /// Starts a read. The grids are emptied while waiting, the main screen's button24 is
        /// clicked with systime set to 1, and timer1 then polls for the answer.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            if (MainScreen.mainScreen.radioButton4.Checked)
            {
                comboBox1.Text = null;
            }
            dataGridView1.Rows.Clear();
            dataGridView2.Rows.Clear();
            MainScreen.systime = 1;
            MainScreen.mainScreen.button24.PerformClick();
            timer1.Enabled = true;
        }


        /// <summary>
        /// 打开XML，目录应为系统默认
        /// </summary>
        /// <returns></returns>
        private int openXML()
        {

            // Only BWP-JZBJ and BWBM-601 select a default file in the working directory; other
            // types fall back to whatever xml_FilePath already holds.
            if (GloableValue.BMS_typeName == "BWP-JZBJ")
            {
                xml_FilePath = System.Environment.CurrentDirectory + "\\dormera_jzbl.xml";
            }
            else if (GloableValue.BMS_typeName == "BWBM-601")
            {
                xml_FilePath = System.Environment.CurrentDirectory + "\\dormera_param.xml";
            }
            // Returns 1 after the grids are rebuilt, or 0 after showing a message when the file is
            // missing or cannot be parsed, which tells timer1_Tick whether to fill in the reply
            // values.
            if (File.Exists(xml_FilePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    // A malformed file lands in the catch below: the format message, and 0.
                    xmlDoc.Load(xml_FilePath);
                    // The root element must be named paraGroup. Otherwise SelectSingleNode yields
                    // null, the access throws, and the catch reports a format error.
                    XmlNodeList nodeList = xmlDoc.SelectSingleNode("paraGroup").ChildNodes;//获取paraGroup节点的所有子节点
                    dataGridView1.Rows.Clear();
                    dataGridView2.Rows.Clear();
                    foreach (XmlNode xn in nodeList)//遍历所有子节点
                    {
                        // Any child that is not an element, such as an XML comment, fails this
                        // cast and ends in the format-error catch.
                        XmlElement xe = (XmlElement)xn;//将子节点类型转换为XmlElement类型
                        if (xe.Name == "parameter")
                        {

                            // Row numbers are written from the grid index, so the Number column
                            // always reads 1, 2, 3 in file order, whatever the file says.
                            int rownum = dataGridView1.Rows.Add();
                            dataGridView1.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                            dataGridView1.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                            dataGridView1.Rows[rownum].Cells[2].Value = xe.ChildNodes.Item(1).InnerText;
                            dataGridView1.Rows[rownum].Cells[3].Value = xe.ChildNodes.Item(2).InnerText;
                        }
                        else if (xe.Name == "param_onoff")
                        {
                            int rownum = dataGridView2.Rows.Add();
                            dataGridView2.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                            dataGridView2.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                            // Both the English "On" and the Chinese "开启" count as on; any other
                            // text, including an empty one, shows as Off. The function column and
                            // param_can are not read here.
                            if (xe.ChildNodes.Item(1).InnerText == "On"||xe.ChildNodes.Item(1).InnerText=="开启")
                                dataGridView2.Rows[rownum].Cells[2].Value = "On";
                            else
                                dataGridView2.Rows[rownum].Cells[2].Value = "Off";
                        }
                    }

                }
                catch { MessageBox.Show("XML格式不对！"); return 0; }
                return 1;
            }
            else
            {
                MessageBox.Show("参数文件不存在"); return 0;
            }

        }
        /// <summary>
        /// Loads a user-chosen XML file into both grids. The BWP-JZBJ branch also restores the CAN
        /// name text box, while the other branch leaves textBox1 as it was.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //取代OpenFileDialog控件，直接在程序中调用控件  
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "xml文件(*.xml)|*.xml";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                xml_FilePath = dialog.FileName;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                if (GloableValue.BMS_typeName == "BWP-JZBJ")
                {
                    try
                    {
                        // A file that is not well-formed XML gets the format message below.
                        xmlDoc.Load(xml_FilePath);
                        XmlNodeList nodeList = xmlDoc.SelectSingleNode("paraGroup").ChildNodes;//获取paraGroup节点的所有子节点
                        dataGridView1.Rows.Clear();
                        dataGridView2.Rows.Clear();
                        // Cleared first so that a file without a param_can element leaves the box
                        // empty instead of showing the previous file's value.
                        textBox1.Text = null;
                        foreach (XmlNode xn in nodeList)//遍历所有子节点
                        {
                            XmlElement xe = (XmlElement)xn;//将子节点类型转换为XmlElement类型
                            if (xe.Name == "parameter")
                            {

                                int rownum = dataGridView1.Rows.Add();
                                dataGridView1.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                                dataGridView1.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                                dataGridView1.Rows[rownum].Cells[2].Value = xe.ChildNodes.Item(1).InnerText;
                                dataGridView1.Rows[rownum].Cells[3].Value = xe.ChildNodes.Item(2).InnerText;
                            }
                            else if (xe.Name == "param_onoff")
                            {
                                int rownum = dataGridView2.Rows.Add();
                                dataGridView2.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                                dataGridView2.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                                if (xe.ChildNodes.Item(1).InnerText == "On"||xe.ChildNodes.Item(1).InnerText=="开启")
                                    dataGridView2.Rows[rownum].Cells[2].Value = "On";
                                else
                                    dataGridView2.Rows[rownum].Cells[2].Value = "Off";
                                // The third child is the saved function (FUN), or Unit when none was set.
                                dataGridView2.Rows[rownum].Cells[3].Value = xe.ChildNodes.Item(2)?.InnerText;
                            }
                            if (xe.Name == "param_can")
                            {
                                // The first child of param_can is the Name element written by
                                // button3_Click from textBox1.
                                textBox1.Text = xe.ChildNodes.Item(0).InnerText;
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("XML格式不对！");
                    }
                }
                else
                {
                    try
                    {
                        // Same layout as the branch above, but the third child of each param_onoff
                        // is read without the null check. Files written by button3_Click always
                        // have at least three children, because Unit is appended after the
                        // optional FUN.
                        xmlDoc.Load(xml_FilePath);
                        XmlNodeList nodeList = xmlDoc.SelectSingleNode("paraGroup").ChildNodes;//获取paraGroup节点的所有子节点
                        dataGridView1.Rows.Clear();
                        dataGridView2.Rows.Clear();
                        foreach (XmlNode xn in nodeList)//遍历所有子节点
                        {
                            XmlElement xe = (XmlElement)xn;//将子节点类型转换为XmlElement类型
                            if (xe.Name == "parameter")
                            {

                                int rownum = dataGridView1.Rows.Add();
                                dataGridView1.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                                dataGridView1.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                                dataGridView1.Rows[rownum].Cells[2].Value = xe.ChildNodes.Item(1).InnerText;
                                dataGridView1.Rows[rownum].Cells[3].Value = xe.ChildNodes.Item(2).InnerText;
                            }
                            else if (xe.Name == "param_onoff")
                            {
                                int rownum = dataGridView2.Rows.Add();
                                dataGridView2.Rows[rownum].Cells[0].Value = (rownum + 1).ToString();
                                dataGridView2.Rows[rownum].Cells[1].Value = xe.ChildNodes.Item(0).InnerText;
                                if (xe.ChildNodes.Item(1).InnerText == "On" ||xe.ChildNodes.Item(1).InnerText=="开启")
                                    dataGridView2.Rows[rownum].Cells[2].Value = "On";
                                else
                                    dataGridView2.Rows[rownum].Cells[2].Value = "Off";
                                if (xe.ChildNodes.Item(2).InnerText != null)
                                {
                                    dataGridView2.Rows[rownum].Cells[3].Value = xe.ChildNodes.Item(2).InnerText;
                                }
                            }
                        }
                    }
                    catch
                    {
                        MessageBox.Show("XML格式不对！");
                    }
                }
            }
            else
            {
            }
        }

        /// <summary>
        /// 跟随读取参数（0x01）的应答：数值 K 填入参数表第 K 行，开关位 K 填入开关表第 K 行
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each tick checks the most recently received bytes. The timer stays enabled, and so
            // keeps polling, until a reply with 0x01 in its third byte arrives.
            byte[] reply = C_ComPort.iBytes;
            if (reply == null || reply[2] != 0x01) return;
            // Disabled before openXML, so a missing or broken layout file shows its message only
            // once, and the read has to be started again.
            timer1.Enabled = false;
            // openXML lays out the names, units and switch names; its message stands when it fails.
            if (openXML() == 0) return;
            // The reply text is "values;bits". For example, "16,2,2;101" puts 16, 2 and 2 in the
            // first three value cells and sets switches 1 to 3 to On, Off, On.
            string[] parts = BmsFrame.Data(reply).Split(';');
            string[] values = parts[0].Split(',');
            // Bounded by both counts, so extra reply values are ignored, and rows with no reply
            // value keep the value loaded from the XML file.
            for (int k = 0; k < values.Length && k < dataGridView1.Rows.Count; k++)
            {
                dataGridView1.Rows[k].Cells[2].Value = values[k];
            }
            // Each character is one switch: '1' gives On, and any other character gives Off.
            for (int k = 0; k < parts[1].Length && k < dataGridView2.Rows.Count; k++)
            {
                dataGridView2.Rows[k].Cells[2].Value = parts[1][k] == '1' ? "On" : "Off";
            }
        }

        /// <summary>
        /// 下载工程参数
        /// </summary>

        private void button4_Click(object sender, EventArgs e)
        {
            // 参数表第 0-46 行依次对应 openParamRange 各项的字段
            string[] fields = { "nbCell", "nbThC", "nbThP", "rPoor", "rFull", "Rsn",
                "thPwrHPrt", "thPwrHRls", "thPwrDPrt", "thPwrDRls", "thChgHPrt", "thChgHRls", "thDsgHPrt", "thDsgHRls",
                "thChgLPrt", "thChgLRls", "thDsgLPrt", "thDsgLRls", "thChgDPrt", "thChgDRls", "thDsgDPrt", "thDsgDRls",
                "iValidL", "iValidH", "iChgAct", "iDsgAct", "iChgThrld", "iDsgThrld", "vValidL", "vValidD", "vPwrDown",
                "vVHPrt", "vVHRls", "vVLPrt", "vVLRls", "vCHPrt", "vCHRls", "vCLPrt", "vCLRls", "vBlsEn", "vBlsDiff",
                "v90", "v07", "cRemain", "cDesign", "tAONormal", "tAOPwrDown0" };
            try
            {
                // Parsing follows the current culture, so a decimal separator other than the
                // culture's makes a double field fail. Fields parsed before a failing row keep
                // their new values.
                for (int k = 0; k < fields.Length; k++)
                {
                    // GetField with only a name finds public fields only, so renaming or hiding
                    // one of these fields returns null here, throws, and turns every download into
                    // the range error.
                    System.Reflection.FieldInfo field = this.GetType().GetField(fields[k]);
                    // Convert.ChangeType converts the cell text to the field's own type. An empty
                    // (null) cell, text that does not fit the type, or a grid with fewer than 47
                    // rows throws and lands in the catch.
                    field.SetValue(this, Convert.ChangeType(dataGridView1.Rows[k].Cells[2].Value, field.FieldType));
                }
            }
            catch
            {
                MessageBox.Show(MainScreen.mark == 1 ? "Data Error！" : "数据范围不对！");
                return;
            }
            // Both checks must return 1 before anything is sent; the frame is built only after the
            // fields above parsed.
            if (openParamRange("dormera_range") == 1 && CompareRange() == 1)
            {
                string data = "";
                // The frame carries every row of dataGridView1, not only the 47 parsed into
                // fields, joined by commas with no trailing comma, in the same order timer1_Tick
                // reads them back.
                for (int k = 0; k < dataGridView1.Rows.Count; k++)
                {
                    data += (k > 0 ? "," : "") + dataGridView1.Rows[k].Cells[2].Value;
                }
                data += ";";
                for (int k = 0; k < dataGridView2.Rows.Count; k++)
                {
                    // Only a cell holding exactly the string "On" gives '1'; a null or other value
                    // gives '0'. For example, switches On, Off, On append "101" after the
                    // semicolon.
                    data += "On".Equals(dataGridView2.Rows[k].Cells[2].Value) ? "1" : "0";
                }
                // The port is checked only after validation and frame building, so range errors
                // are reported even with the port closed.
                if (!C_ComPort.IsOpenCom)
                {
                    MessageBox.Show(MainScreen.mark == 1 ? "Please open the port first！" : "请先打开串口！");
                    return;
                }
                // Sent with command 0x02. The success message follows directly after the send and
                // does not wait for any reply.
                BmsFrame.Send(0x02, data);
                MessageBox.Show(MainScreen.mark == 1 ? "Download done！" : "下载完成！");
            }
        }

        /// <summary>
        /// 导出参数表到 Excel
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel文件(*.xls)|*.xls";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only dataGridView1 is exported, so switch states and the CAN name do not appear
                // in the spreadsheet.
                RenteTro.Export.Exp(dataGridView1, dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the grids in the layout that button2_Click and openXML read: parameter elements
        /// with Name, Value and Unit, param_onoff elements with Name, Value, an optional FUN and an
        /// empty Unit, and a single param_can holding textBox1.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "xml文件(*.xml)|*.xml";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument xmlDoc = new XmlDocument();

                //创建根节点  
                XmlElement xmlElem = xmlDoc.CreateElement("paraGroup");
                int i = this.dataGridView1.Rows.Count;
                for (int j = 0; j < i; j++)
                {
                    XmlElement xmlElemson = xmlDoc.CreateElement("parameter");
                    XmlElement xmlElemson1 = xmlDoc.CreateElement("Name");
                    // ToString is called on every name, value and unit cell, so the whole table
                    // must be filled before saving.
                    xmlElemson1.InnerText = this.dataGridView1.Rows[j].Cells[1].Value.ToString();
                    xmlElemson.AppendChild(xmlElemson1);
                    XmlElement xmlElemson2 = xmlDoc.CreateElement("Value");
                    xmlElemson2.InnerText = this.dataGridView1.Rows[j].Cells[2].Value.ToString();
                    xmlElemson.AppendChild(xmlElemson2);
                    XmlElement xmlElemson3 = xmlDoc.CreateElement("Unit");
                    xmlElemson3.InnerText = (this.dataGridView1.Rows[j].Cells[3].Value.ToString());
                    xmlElemson.AppendChild(xmlElemson3);
                    xmlElem.AppendChild(xmlElemson);
                }
                i = dataGridView2.Rows.Count;
                for (int j = 0; j < i; j++)
                {
                    XmlElement xmlElemson = xmlDoc.CreateElement("param_onoff");
                    XmlElement xmlElemson1 = xmlDoc.CreateElement("Name");
                    xmlElemson1.InnerText = this.dataGridView2.Rows[j].Cells[1].Value.ToString();
                    xmlElemson.AppendChild(xmlElemson1);
                    XmlElement xmlElemson2 = xmlDoc.CreateElement("Value");
                    xmlElemson2.InnerText = this.dataGridView2.Rows[j].Cells[2].Value.ToString();
                    xmlElemson.AppendChild(xmlElemson2);
                    XmlElement xmlElemson3 = xmlDoc.CreateElement("FUN");
                    // FUN is written only when a function is set. The Unit element below is always
                    // appended, so the third child a reader sees is FUN when present and the empty
                    // Unit otherwise.
                    if (this.dataGridView2.Rows[j].Cells[3].Value != null)
                    {
                        xmlElemson3.InnerText = (this.dataGridView2.Rows[j].Cells[3].Value.ToString());
                        xmlElemson.AppendChild(xmlElemson3);
                    }
                    XmlElement xmlElemson4 = xmlDoc.CreateElement("Unit");
                    xmlElemson4.InnerText = "";
                    xmlElemson.AppendChild(xmlElemson4);
                    xmlElem.AppendChild(xmlElemson);
                }

                // Appended after all rows, so param_can is the last child of paraGroup; the
                // BWP-JZBJ branch of button2_Click finds it by name, not by position.
                XmlElement xmlElemson5 = xmlDoc.CreateElement("param_can");
                XmlElement xmlElemson6 = xmlDoc.CreateElement("Name");
                xmlElemson6.InnerText = textBox1.Text;
                xmlElemson5.AppendChild(xmlElemson6);
                xmlElem.AppendChild(xmlElemson5);
                //创建类型声明节点  
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));
                xmlDoc.AppendChild(xmlElem);
                xmlDoc.Save(dialog.FileName);
                MessageBox.Show("Done！！");
            }
            else
            {
                // This branch runs when the save dialog is cancelled; nothing is written.
                if (MainScreen.mark == 1)
                {
                    MessageBox.Show("Please save XML file");
                }
                else
                {
                    MessageBox.Show("请保存为XML文件");
                }
            }
        }
    }
}
