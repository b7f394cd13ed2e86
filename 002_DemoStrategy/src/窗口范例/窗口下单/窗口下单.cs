using System.Windows.Forms;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;


namespace DemoStrategy.窗口范例.窗口下单
{
    /// <summary>
    /// 这是一个可以下单的实时程序
    /// </summary>
    public class 窗口下单 : EventStrategyBase
    {
        public int i = 0;

        Form1 f1 = new Form1();

        /// <summary>
        /// 当程序加载第一根Bar前，运转的方法
        /// </summary>
       public override void OnStart()
        {
            //停止时窗口已释放，再次启动时重建
            if (f1.IsDisposed) f1 = new Form1();
            //构造函数给的C代表程序加载的第一个合约
            f1.e1 = this;
            //窗口的随时间播放和Tick播放方式一样，甚至不用显示窗口。
            PopupForm(f1);
        }

        /// <summary>
        /// 每次合约有最新行情时，回被数据引擎调用
        /// </summary>
        /// <param name="td"></param>
        public override void OnTick(TickData td)
        {
            // The form is updated with the latest price on each tick.
            f1.setTextBox(C.LASTVALUE);
            // i is never incremented here, so it always prints 0.
            PrintLine(i.ToString() + "   " + C.LASTVALUE);
        }
        /// <summary>
        /// 当程序恢复运行之前，运转的方法，
        /// </summary>
       
        public override void OnResume()
        {
            // The window is shown again on resume; after a stop, OnStart makes a new one.
            PopupForm(f1);
        }
        /// <summary>
        /// 当程序停止下单之后，运转的方法
        /// </summary>
        public override void OnStop()
        {
            //程序退出释放资源
            f1.Dispose();
        }
    
    
    
    }
}
