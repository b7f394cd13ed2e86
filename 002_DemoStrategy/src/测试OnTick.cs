/*
 * Prints the symbol and data cycle on each bar open. On each tick it fetches the last tick data
 * and also prints the current length of C.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 测试OnTick : EventStrategyBase
	{
        public override void OnBarOpen()
        {
            Print(SYMBOL + DataCycle.ToString() + "__OnBarOpen");
        }

        public override void OnTick()
        {
            TickData curTick = GetLastTickData();
            Print(SYMBOL + DataCycle.ToString() + "__OnTick"+C.Length);
        }
	}
}
