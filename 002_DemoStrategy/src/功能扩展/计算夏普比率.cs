/*
 * Tracks account equity from fills alone. Each open adds to the lot count and cost basis and
 * subtracts a fee. Each close subtracts a fee and adds profit measured against the average entry
 * price. Every fill appends the new equity to CapitalHisList and recomputes SharpRatio: total
 * return on InitCapital divided by the standard deviation of the returns of all recorded equity
 * points, starting with InitCapital. Long and short opens share one lot count.
 */
using System.Collections.Generic;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using MathNet.Numerics.Statistics;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 夏普比率=（期末资金-期初资金）/期初资金/(标准差)  
    /// </summary>
    public class 计算夏普比率:EventStrategyBase
    {
        /// <summary>
        /// 极度低频策略，为了简化期货和股票没有分开计算，并且手续费规则是基于绝对手续费的
        /// 使用时最好一并指定手续费规则为绝对手续费
        /// </summary>
        [Parameter(Display = "初始资金", Description = "初始资金", Category = "参数")]
        double InitCapital = 1000000;
        /// <summary>
        /// iPos and dPosCost hold the lots and the summed price × lots of the position built from
        /// fills since start.
        /// </summary>
        int iPos = 0;
        double dPosCost = 0;
        double CurrentCapital = 0;
        List<double> CapitalHisList = new List<double>();
        double SharpRatio = 0;

        public override void OnStart()
        {
            CurrentCapital = InitCapital;
            CapitalHisList.Add(InitCapital);
        }

        public override void OnTrade(Trade trade)
        {
            double multiple = INSTRUMENT.VolumeMultiple;
            if(trade.OffsetFlag==EnumOffsetFlagType.Open)
            {//开仓时记录平均开仓均价和资金变化
                iPos = iPos + trade.Volume;
                dPosCost = dPosCost + trade.Price * trade.Volume;
                //手续费扣除
                double fare = (INSTRUMENT.OpenRatioByVolume==0) ? trade.Price*multiple*INSTRUMENT.OpenRatioByMoney : INSTRUMENT.OpenRatioByVolume;
                CurrentCapital = CurrentCapital - fare;
                CapitalHisList.Add(CurrentCapital);
                SharpRatio=CalcSharpRatio();
            }
            else
            {
                // Average entry price. Example: 2 lots at 100 and 1 at 103 give a cost of 303 and
                // PosPrice 101. A close with no tracked lots (held before start) counts no profit.
                double PosPrice = iPos > 0 ? dPosCost / iPos : trade.Price;
                iPos = System.Math.Max(iPos - trade.Volume, 0);
                dPosCost = PosPrice * iPos;
                double fare = (INSTRUMENT.CloseRatioByVolume == 0) ? trade.Price * multiple * INSTRUMENT.CloseRatioByMoney : INSTRUMENT.CloseRatioByVolume;
                CurrentCapital = CurrentCapital - fare;
                double profit=0;
                if(trade.Direction==EnumDirectionType.Buy)
                {
                    // A buy here closes a short, so profit is entry minus exit: entry 101, exit
                    // 100, multiplier 300 and 1 lot give +300.
                    profit = (PosPrice - trade.Price) * multiple * trade.Volume;                   
                }
                else
                {
                    profit = (trade.Price - PosPrice) * multiple * trade.Volume;                 
                }
                CurrentCapital = CurrentCapital + profit;
                CapitalHisList.Add(CurrentCapital);
                SharpRatio = CalcSharpRatio();
            }
        }



        /// <summary>
        /// 总量维护最初可以采用每次添加新值后都计算，如果觉得慢，可以改成List并且只在OnClose事件中添加值
        /// 然后计算，这样甚至可以让意义回到盘后的
        /// </summary>
        /// <returns></returns>
        private double CalcSharpRatio()
        {
            DataArray a = new DataArray(CapitalHisList);
            // d1 turns each equity point into a return on InitCapital; for example, 1,010,000
            // becomes 0.01.
            DataArray d1 = (a - InitCapital) / InitCapital;
            double stdev = Statistics.StandardDeviation(d1.Data);
            // When all equity points are equal the spread is zero, and NaN is returned instead of
            // dividing by zero.
            if (stdev != 0)
            {
                return (CurrentCapital - InitCapital) / InitCapital / stdev;
            }
            else
            {
                return double.NaN;
            }
        }
    }
}
