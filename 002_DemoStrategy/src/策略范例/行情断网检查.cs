/*
 * Raises a QQ alert when no tick arrives between two 2-second timer calls. Ticks clear bOffline
 * and the timer sets it, so a gap is reported after 2 to 4 seconds and again on every later timer
 * call until a tick arrives.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
    public class 行情断网检查 : EventStrategyBase
    {
        /// <summary>
        /// 是否断网的检查开关
        /// </summary>
        private bool bOffline = false;

        public override void OnStart()
        {
            //启动2000ms（2秒）的定时器
            StartTimer(2000);
        }

        public override void OnTick(TickData td)
        {
            bOffline = false;
        }

        public override void OnTimer(object o)
        {
            if (bOffline)
            {
                //2秒没有更新，说明断网了
                SendQQ("行情断网啦!", "");
            }
            else
                bOffline = true;
        }

        public override void OnStop()
        {
            StopTimer();
        }
    }
}
