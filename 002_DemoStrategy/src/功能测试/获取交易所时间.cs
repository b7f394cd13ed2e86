/*
 * Starts a timer with an interval of 1000 on start. Each time it fires, the times reported for
 * CZCE, DCE, FFEX, INE and SHFE are printed. OnStop stops the timer.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 演示获取各个交易所和外部时间服务器的时间
    /// </summary>
    public class 获取交易所时间 : EventStrategyBase
    {
        public override void OnStart()
        {
            StartTimer(1000);
        }

        public override void OnTimer(object o)
        {
            PrintLine("CZCETIME:" + CZCETIME);
            PrintLine("DCETIME:" +DCETIME);
            PrintLine("FFEXTIME:" +FFEXTIME);
            PrintLine("INETIME:" +INETIME);
            PrintLine("SHFETIME:" +SHFETIME);
        }

        public override void OnStop()
        {
            StopTimer();
        }
       
    }
}
