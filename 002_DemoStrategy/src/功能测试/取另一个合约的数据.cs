/*
 * Opens two extra data sets for another contract in OnStart, one on the strategy's own cycle and
 * one on a one-minute cycle, and on each tick prints this symbol's last close beside the last
 * close of both.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 获取其他合约的行情数据是经常会遇到的需求，以下的例子演示了如何获取其他合约的历史及实时行情及相关指标的值。
    /// </summary>
    public class 取另一个合约的数据 : EventStrategyBase
    {
        public EventStrategyBase evSameCycle = null;      // 一个与策略的周期相同的、其他品种的数据

        public EventStrategyBase evMinute1 = null;      // 一个一分钟周期的、其他品种的数据

        public override void OnStart()
        {
            evSameCycle = CreateSymbolData("IF1311");

            evMinute1 = CreateSymbolData("IF1311",EnumDataCycle.MINUTE,1);
        }


        /// <summary>
        /// evSameCycle and evMinute1 are read without a null check, so OnStart must have run before
        /// the first tick.
        /// </summary>
        public override void OnTick(TickData td)
        {
            PrintLine(SYMBOL+",当前价格是"+C.LASTVALUE+",当前时间是:"+SERVERTIME.ToString("HH:mm:ss.fff"));
            PrintLine("IF1311,与策略相同周期，当前价格是" + evSameCycle.C.LASTVALUE);
            PrintLine("IF1311,1分钟周期，当前价格是" + evMinute1.C.LASTVALUE);
        }
    }
}
