/*
 * Prints a millisecond timestamp in both OnTick and OnBarOpen so the log shows which runs first
 * when a new bar opens and how far apart they are.
 */
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 主要看OnTick和OnBarOpen的执行顺序
    /// </summary>
    public class 测试OnBarOpen : EventStrategyBase
    {
        public override void OnStart()
        {
        }

        public override void OnTick(TickData td)
        {
            PrintLine("OnTick:" + Now.ToString("HH:mm:ss.fff"));
        }

        public override void OnBarOpen(TickData td)
        {
            PrintLine("OnBarOpen:" + Now.ToString("HH:mm:ss.fff"));
        }
        public override void OnStop()
        {
        }
    }
}
