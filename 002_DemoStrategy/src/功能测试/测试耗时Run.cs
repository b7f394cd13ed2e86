using DevelopLibrary.DevelopAPI;
namespace DemoStrategy.功能测试
{
    public class 测试耗时Run : EventStrategyBase
    {
        [Parameter(Display = "N", Description = "休眠ms数", Category = "参数")]
        private int N = 100;

        public override void OnStart()
        {

        }

        public override void OnTick(TickData td)
        {
            
            // Prints the time on every tick, so gaps between lines show how often OnTick runs.
            PrintLine("*"+Now);
        }

    }
}
