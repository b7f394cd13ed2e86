/*
 * On each tick takes the series of last prices and prints the mean of its newest AvgN values, or a
 * notice when fewer than AvgN exist.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 在Tick级别指标的计算中常用的方法，如SMA、CROSS、EMA等指标，这些指标都通过返回某一个值作为这个K线的指标数据
    /// </summary>
    public class 求过去N个Tick平均价 : EventStrategyBase
    {
        [Parameter(Display = "AvgN", Description = "求过去N个Tick平均价", Category = "参数")]
        private int AvgN = 10;

        public override void OnTick(TickData td)
        {

            DataArray array = GetTickData(EnumTickDataType.LASTPRICE);
            
            if(array.Length<AvgN)
                PrintLine("tick长度不够10");
            else
            {
                double sum = 0;
                // Index Length-1-i walks back from the newest tick: with Length 12 and AvgN 10 it
                // sums indices 11 down to 2. If AvgN is 0 the loop is skipped and 0/0 prints NaN.
                for (int i = 0; i < AvgN; i++)
                {
                    sum = sum + array[array.Length - 1 - i];
                }
                PrintLine((sum / AvgN).ToString());
            }
        }

       
    }

    
}
