using System;
using System.Windows.Forms;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;


namespace DemoStrategy.窗口范例.窗口下单
{
    /// <summary>
    /// 下单窗口：显示最新价，按钮下单
    /// </summary>
    public class Form1 : Form
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Must be set before the button is clicked, or the click handler throws on null.
        /// </summary>
        public EventStrategyBase e1 = null;

        /// <summary>
        /// Called from strategy ticks, which run on the replay thread. Once the window has a handle
        /// the text is posted to its UI thread; before that the box just keeps the text.
        /// </summary>
        internal void setTextBox(double tick)
        {
            string text = tick.ToString();
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(() => textBox1.Text = text));
            }
            else
            {
                textBox1.Text = text;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //以最新价加一跳限价买入开仓10手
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(24, 20);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(150, 21);
            this.textBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(190, 19);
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
            this.ClientSize = new System.Drawing.Size(290, 62);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
