/*
 * Appends exactly one value to myMA per tick. Once C holds more than four values, that value is
 * the mean of the last five closes; before then it is NaN. The field lives as long as the
 * strategy, so the list keeps growing across ticks.
 */
using System.Collections.Generic;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 本策略说明如何在策略中维护连续的增量计算指标（增量指标与非增量指标的主要区别在于
    /// 增量指标会缓存前一次的计算，不需要每次进行全数据计算）
    /// 编码方面基本等价，但是在性能上却非常不同。注意VOLMA是自带增量计算的系统指标。
    /// 对于创建的指标对象，其生命周期也必须与策略对象一致，否则的话每次重新创建指标对象会
    /// 清空缓存，也就无法达到增量计算的目的。
    /// 创建的方法布尔方法不要直接调用
    /// </summary>
    public class 指标增量维护 : EventStrategyBase
    {
        List<double> myMA = new List<double>();//增量计算MA,MA的构造类似VOLMA等指标。

        public override void OnTick(TickData td)
        {
            if (C.Length>4)
            {
                //中间变量增量计算
                double sum = 0;
                // Example: with C.Length = 7, the loop sums C[6] down to C[2].
                for (int i = C.Length - 1; i >= C.Length - 5; i--)
                {
                    sum += C[i];
                }
                myMA.Add(sum / 5);
            }
            else
            {
                myMA.Add(double.NaN);
            }

            
        }
    }
}
