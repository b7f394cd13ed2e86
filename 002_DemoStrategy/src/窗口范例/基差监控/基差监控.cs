/*
 * Shows a five-row grid of last prices and their basis against the first symbol. The strategy
 * loads five symbols in OnStart and pops up Form1. On every tick it passes their latest closes to
 * setGrid, which writes each rounded price into column 1 and the first symbol's price minus that
 * row's price into column 2. The table is created in Form1_Load, so setGrid depends on the form
 * having loaded before ticks reach it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;


namespace DemoStrategy.窗口范例.基差监控
{
    /// <summary>
    /// 设计状态
    /// </summary>
    public class Form1 : Form
    {
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Null until Form1_Load builds it; setGrid indexes its rows directly.
        /// </summary>
        System.Data.DataTable dt = null;
        /// <summary>
        /// Arguments map to rows 0 to 4 in the order Form1_Load adds them. Row 0 subtracts hs300
        /// from itself, so its basis is always 0. Example: hs300 3000.456 and if1403 2990.1 give
        /// row 1 a price of 2990.1 and a basis of round(10.356, 2) = 10.36.
        /// </summary>
        internal void setGrid(double hs300, double if1403, double if1404, double if1406, double if1409)
        {
            //跟新价格
            dt.Rows[0][1] = Math.Round( hs300, 2);
            //更新基差
            dt.Rows[0][2] = Math.Round( hs300 - hs300, 2);
            //跟新价格
            dt.Rows[1][1] = Math.Round(if1403, 2);
            //更新基差
            dt.Rows[1][2] = Math.Round(hs300 - if1403, 2);
            //跟新价格
            dt.Rows[2][1] = Math.Round(if1404, 2);
            //更新基差
            dt.Rows[2][2] = Math.Round(hs300 - if1404, 2);
            //跟新价格
            dt.Rows[3][1] = Math.Round(if1406, 2);
            //更新基差
            dt.Rows[3][2] = Math.Round(hs300 - if1406, 2);
            //跟新价格
            dt.Rows[4][1] = Math.Round(if1409, 2);
            //更新基差
            dt.Rows[4][2] = Math.Round(hs300 - if1409, 2);
           
           
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            //构造数据表
            dt = new System.Data.DataTable();
            //设置列名
            dt.Columns.Add("合约", string.Empty.GetType());
            dt.Columns.Add("当前价格", typeof(double));
            dt.Columns.Add("基差", typeof(double));
            //加入行
            dt.Rows.Add("HS300", 0, 0);
            // Together with the row above, this order fixes the indexes setGrid writes to;
            // inserting or reordering rows shifts every later index.
            dt.Rows.Add("IF1403", 0, 0);
            dt.Rows.Add("IF1404", 0, 0);
            dt.Rows.Add("IF1406", 0, 0);
            dt.Rows.Add("IF1409", 0, 0);
            //窗口的网格绑定dt
            dataGridView1.DataSource = dt;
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
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(45, 27);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(497, 200);
            this.dataGridView1.TabIndex = 0;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 262);
            this.Controls.Add(this.dataGridView1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
    /// <summary>
    /// 这是一个多合约运转的实时程序
    /// </summary>
    public class 基差监控 : EventStrategyBase
    {
        public int i = 0;

        Form1 f1 = new Form1();
        /// <summary>
        /// Each is filled by CreateSymbolData in OnStart; OnTick reads C.LASTVALUE from all five.
        /// </summary>
        EventStrategyBase hs300=null;
        EventStrategyBase IF1403 = null;
        EventStrategyBase IF1404 = null;
        EventStrategyBase IF1406 = null;
        EventStrategyBase IF1409 = null;


        public override void OnStart()
        {
            //载入这五个合约
            hs300 = CreateSymbolData("000300.SSE");
            IF1403 = CreateSymbolData("IF1403");
            IF1404 = CreateSymbolData("IF1404");
            IF1406 = CreateSymbolData("IF1406");
            IF1409 = CreateSymbolData("IF1409");
            PopupForm(f1);
        }

        public override void OnTick(TickData td)
        {
            // Closes are passed in grid row order; the first is the reference that every basis is
            // measured from.
            f1.setGrid(hs300.C.LASTVALUE,IF1403.C.LASTVALUE,IF1404.C.LASTVALUE,IF1406.C.LASTVALUE,IF1409.C.LASTVALUE);
        }

    }
}
