/*
 * Opens the main chart at start. StrategyTask attributes run two methods at fixed clock times: the
 * first prints a message and starts the strategy, and the second prints the server time.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 从定时任务中启动策略的测试
    /// </summary>
    public class 定时 : EventStrategyBase
    {

        public override void OnStart()
        {
            CreateChart("MAIN");
        
        }
        

        [StrategyTask(Time = "10:25:30")]
        private void MyTask()
        {
            PrintLine("定时任务");
            // Start is called from the scheduled task itself, so the strategy can be launched by
            // the clock instead of by hand.
            Start();
        }


        [StrategyTask(Time = "14:14:00")]
        public void my()
        {
            PrintLine("=================" + SERVERTIME.ToString());
            
        }


        public override void OnTick(TickData td)
        {
            
        }

    }
    
}
