using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using System.Windows.Forms;
namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 策略可以在自己的代码中，通过实现OnTick等事件，来调用API的Stop方法。
    /// </summary>
    public class 策略内部停止 : EventStrategyBase
    {
 

        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
        }

        int clc = 0;
        public override void OnTick(TickData td)
        {
            PrintLine("["+clc+"]");
            clc++;
            // Stops on the sixth tick, when clc reaches 6.
            if (clc > 5)
            {
                PrintLine("*****");
                // Stop ends the strategy from inside its own code. OnStop prints its message when
                // the strategy stops.
                Stop();
            }
        }

        public override void OnStop()
        {
            PrintLine("触发Exit！！！");
        }

    }
}
