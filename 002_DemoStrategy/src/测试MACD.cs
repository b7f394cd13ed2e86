/*
 * Shows a notice at start that the strategy is only for replay or simulated testing. It then
 * prints the latest MACD DIFF value, from an FML formula, on every tick.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 测试MACD : EventStrategyBase
	{
        private int count = 0;

        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
        }

        public override void OnTick()
        {
            DataArray MACD = FML("趋势.MACD(26,12,9)[DIFF]");
            Print(MACD.LASTVALUE.ToString());
        }

        public override void OnBarOpen()
        {
        }
	}
}
