/*
 * Prints a marker on every bar open; on every tick, prints the cycle base, or a wait message once
 * more than 30 ticks have arrived on a tick cycle.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 测试Wait : EventStrategyBase
    {
        public override void OnBarOpen(TickData td)
        {
            PrintLine("BarOpen");
        }
        int i = 0;
        public override void OnTick(TickData td)
        {
              i++;
            if(DataCycle.CycleBase == EnumDataCycle.Tick && i > 30)
                PrintLine(SYMBOL + "等待20秒");
           else
                PrintLine(DataCycle.CycleBase.ToString());
        }
    }
}
