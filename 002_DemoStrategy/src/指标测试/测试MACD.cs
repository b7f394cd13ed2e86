/*
 * On every tick evaluates the formula-language expression for MACD(26,12,9) on the strategy's own
 * data and prints the last value of its DIFF line.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.指标测试
{
    /// <summary>
    /// 使用FML(Formular Language)语言的方法调用指标。
    /// </summary>
    public class 测试MACD : EventStrategyBase
    {
        private int count = 0;

        public override void OnStart()
        {

        }

        public override void OnTick(TickData td)
        {
            DataArray macd = FML("趋势.MACD(26,12,9)[DIFF]");
            PrintLine(macd.LASTVALUE.ToString());
        }

        public override void OnBarOpen(TickData td)
        {
        }
    }
}
