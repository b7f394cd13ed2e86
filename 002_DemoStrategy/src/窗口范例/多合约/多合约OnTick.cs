/*
 * Shows two live spreads in text boxes. OnStart loads two extra symbols, gives the form a
 * reference to the strategy in e1, and pops it up. Each tick writes the first extra symbol's close
 * minus the second's into textBox1. It also writes the strategy's own close minus the second extra
 * symbol's close into textBox2.
 */
using System;
using System.Windows.Forms;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;


namespace DemoStrategy.窗口范例.多合约
{
    /// <summary>
    /// 设计状态
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
        public EventStrategyBase e1=null;
        private void Form1_Load(object sender, EventArgs e)
        {
           
        }
       
        internal void setTextBox1(double tick)
        {
            textBox1.Text = tick.ToString();
        }
        internal void setTextBox2(double tick)
        {
            textBox2.Text = tick.ToString();
        }
    }
    /// <summary>
    /// 这是一个多合约OnTick的实时程序
    /// </summary>
    public class 多合约OnTick : EventStrategyBase
    {
        public int i = 0;

        Form1 f1 = new Form1();
        EventStrategyBase hs300=null;
        EventStrategyBase IF1401 = null;

        public override void OnStart()
        {
           
            //构造函数给的C代表程序加载的第一个合约
            hs300 = CreateSymbolData("000300.SSE");
            IF1401 = CreateSymbolData("IF1401");
            f1.e1 = this;
            //窗口的随时间播放和Tick播放方式一样，甚至不用显示窗口。
            PopupForm(f1);
        }

        public override void OnTick(TickData td)
        {
                // Example: closes of 2300 and 2295 show 5 in textBox1.
                f1.setTextBox1(hs300.C.LASTVALUE - IF1401.C.LASTVALUE);
                f1.setTextBox2(C.LASTVALUE - IF1401.C.LASTVALUE);
         }

    }
}
