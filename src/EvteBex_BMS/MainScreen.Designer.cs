namespace EvteBex_BMS
{
    partial class MainScreen
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Button button1;
        public System.Windows.Forms.RadioButton radioButton3;
        public System.Windows.Forms.RadioButton radioButton4;
        public System.Windows.Forms.Button button24;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Timer timer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.button24 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "串口 ：";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(80, 12);
            this.comboBox1.Size = new System.Drawing.Size(150, 21);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "型号 ：";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Items.AddRange(new object[] { "BWBM-601", "BWBM-614", "BWBM-62xx", "BWP-JZBJ" });
            this.comboBox2.Location = new System.Drawing.Point(80, 42);
            this.comboBox2.Size = new System.Drawing.Size(150, 21);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(250, 10);
            this.button1.Size = new System.Drawing.Size(150, 55);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // radioButton3
            // 
            this.radioButton3.Checked = true;
            this.radioButton3.Location = new System.Drawing.Point(12, 80);
            this.radioButton3.Size = new System.Drawing.Size(140, 20);
            this.radioButton3.Text = "实时数据";
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new System.Drawing.Point(160, 80);
            this.radioButton4.Size = new System.Drawing.Size(140, 20);
            this.radioButton4.Text = "记录数据";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(300, 80);
            this.checkBox1.Size = new System.Drawing.Size(110, 20);
            this.checkBox1.Text = "保存数据";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // button24
            // 
            this.button24.Location = new System.Drawing.Point(12, 110);
            this.button24.Size = new System.Drawing.Size(190, 30);
            this.button24.Text = "读取参数";
            this.button24.Click += new System.EventHandler(this.button24_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(210, 110);
            this.button2.Size = new System.Drawing.Size(190, 30);
            this.button2.Text = "参数管理";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(12, 146);
            this.button3.Size = new System.Drawing.Size(190, 30);
            this.button3.Text = "读取历史数据";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(210, 146);
            this.button4.Size = new System.Drawing.Size(190, 30);
            this.button4.Text = "读取报警记录";
            this.button4.Click += new System.EventHandler(this.button3_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MainScreen
            // 
            this.ClientSize = new System.Drawing.Size(414, 190);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.radioButton4);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button24);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "BMS 监控";
            this.ResumeLayout(false);
        }
    }
}
