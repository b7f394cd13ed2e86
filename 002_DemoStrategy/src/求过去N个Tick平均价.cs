/*
 * On every tick, fetches the raw tick closes for the symbol and prints the mean of the last AvgN
 * values. If fewer than AvgN values exist, it prints a notice instead.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 求过去N个Tick平均价 : EventStrategyBase
	{
        [Parameter(Display = "AvgN", Description = "求过去N个Tick平均价", Category = "参数")]
        private int AvgN = 10;

        public override void OnTick()
        {
           DataArray close = FML(SYMBOL, "RAWDATA[CLOSE]", "TICK1");
           if (close.Length < AvgN) Print("tick长度不够10");
           else
           {
               double sum = 0;
               // With AvgN 3 and closes ending 10, 11, 12, the loop adds 12 + 11 + 10 from the end
               // and prints 11.
               for (int i = 0; i < AvgN; i++ )
                   sum += close[close.Length-1-i];
               Print((sum / AvgN).ToString());
           }
        }
	}
}
