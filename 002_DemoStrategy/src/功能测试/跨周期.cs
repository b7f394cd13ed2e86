/*
 * Creates a one-minute series for the symbol at start; on each tick, computes the MACD DIFF line
 * on the strategy's provider at one minute and on that series at five minutes, and prints both
 * timings and last values.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 跨周期 : EventStrategyBase
    {
        EventStrategyBase ev = null;
        public override void OnStart()
        {
            ev = CreateSymbolData(SYMBOL, EnumDataCycle.Minute, 1);
        }
        public override void OnTick(TickData td)
        {
            DateTime t1 = Now;
            DataArray da = FML(DataProvider, "趋势.MACD(26,12,9)[DIFF]", EnumDataCycle.Minute, 1,true);
            DateTime t2 = Now;
            DataArray da2 = FML(ev.DataProvider, "趋势.MACD(26,12,9)[DIFF]", EnumDataCycle.Minute, 5,true);
            DateTime t3 = Now;
            PrintLine("第一种跨周期耗时：" + (t2 - t1).TotalMilliseconds + "毫秒，第二种跨周期耗时：" + ( t3 - t2).TotalMilliseconds + "毫秒。macd1:" + da.LASTDATA + "，macd2:" + da2.LASTDATA);
        }
    }
}
