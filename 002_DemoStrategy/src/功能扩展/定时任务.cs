/*
 * Shows scheduled wake-up tasks. Methods tagged with StrategyTask run at the given clock times, so
 * the strategy is started at 15:20:00 and stopped at 15:20:30. OnStart and OnStop each print a
 * line marking the transition.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;
using System.Windows.Forms;


namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 演示“唤醒任务”机制,
    /// </summary>
    public class 定时任务 : EventStrategyBase
    {
        [StrategyTask(Time = "15:20:00")]
        public void mytask1()
        {
            Start();
        }
        /// <summary>
        /// The 30-second gap between the two task times sets how long the strategy runs.
        /// </summary>
        [StrategyTask(Time = "15:20:30")]
        public void mytask2()
        {
            Stop();
        }

        [Parameter(Display = "下单量", Description = "每次下单的手数",Category="参数")]
        int Qty = 1;

        public override void OnStart()
        {
            PrintLine("Start");
        }

        public override void OnResume()
        {
        }
        public override void OnStop()
        {
            PrintLine("Stop");
        }

        public override void OnOrderRejected(Order order)
        {
        }
        public override void OnOrderReturn(Order order)
        {
        }
        public override void OnTick(TickData td)
        {
        }
    }
}
