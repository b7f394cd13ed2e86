/*
 * Each strategy instance opens its own Form1 titled with its symbol. On every tick it prints a
 * running count and appends a log line with the symbol and its last close. The form's button sends
 * a buy through the strategy held in e1, so every window orders for its own symbol.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;


namespace DemoStrategy.窗口范例.多日志窗口
{
    /// <summary>
    /// 这是一个两个实时程序公用一个窗口
    /// </summary>
    public class Form1 : Form
    {
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set in OnStart before the form is shown; button1_Click dereferences it.
        /// </summary>
        public EventStrategyBase e1 = null;

        public void WriteLog(string text)
        {
            richTextBox1.AppendText(text + "\r\n");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Limit buy of quantity 10 with the speculation flag, priced one tick above the last
            // close; for example, close 2300 and tick 0.2 give 2300.2.
            e1.OpenBuy(e1.CLOSE.LASTVALUE+e1.INSTRUMENT.PriceTick,10,EnumOrderType.LIMIT,EnumHedgeFlag.SPECULATION);
        }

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
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.HideSelection = false;
            this.richTextBox1.Location = new System.Drawing.Point(24, 12);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(327, 201);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(142, 224);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "开仓";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 259);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.richTextBox1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// 这是一个两个实时程序公用一个窗口
    /// </summary>
    public class 多日志窗口 : EventStrategyBase
    {
        public int i = 0;

        Form1 f1 = new Form1();
     

       public override void OnStart()
        {
            //构造函数给的C代表程序加载的第一个合约
            f1.Text = SYMBOL;
            f1.e1 = this;
            PopupForm(f1);
        }
        
        public override void OnTick(TickData td)
        {
            i++;
            PrintLine(i.ToString());
            // Skipped until the window handle exists, so ticks that arrive before the form is
            // shown do not touch the text box.
            if (f1.IsHandleCreated) f1.WriteLog( SYMBOL + "当前的价格是:" + C.LASTVALUE);
            
        }

  

    }
}
