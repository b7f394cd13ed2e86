/*
 * Keeps a running count of long and short lots, each split into yesterday's and today's lots. The
 * counts are seeded from the platform's positions in OnStart and adjusted from each fill in
 * OnTrade. An open adds to today's lots on the fill's own side. A close takes lots from the
 * opposite side: on SHFE the offset flag chooses today's or yesterday's lots, and elsewhere
 * yesterday's lots are used up first and any remainder comes out of today's. The counts are right
 * only if the starting snapshot is accurate and every fill reaches OnTrade.
 */
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 这个策略用于通过响应OnTrade事件来维护仓位
    /// 这个策略必须在策略启动时，仓位已经准确的情况下才能得到正确的运行结果
    /// 另外对于交易所来说，需要通过回报区分开平，通过成交反馈获得正确的平仓手数。
    /// 上期所的不支持--先开先平的规则
    /// </summary>
    public class 仓位实时维护 : EventStrategyBase
    {
        /// <summary>
        /// b昨仓 counts long lots held from earlier days and b今仓 long lots opened today; s昨仓 and s今仓
        /// hold the same for the short side.
        /// </summary>
        public int b昨仓 = 0;
        public int b今仓 = 0;

        public int s昨仓 = 0;
        public int s今仓 = 0;

        public override void OnStart()
        {
            Position bp = GetPosition(SYMBOL, EnumDirectionType.Buy);
            b昨仓 = bp.YdPosition;
            b今仓 = bp.TodayPosition;

            Position sp = GetPosition(SYMBOL, EnumDirectionType.Sell);
            s昨仓 = sp.YdPosition;
            s今仓 = sp.TodayPosition;
        }

        public override void OnTrade(Trade trade)
        {
            MaintainPosition(trade);
        }

        private void MaintainPosition(Trade trade)
        {
            if (trade.OffsetFlag == EnumOffsetFlagType.Open)
            {
                if (trade.Direction == EnumDirectionType.Buy)
                    b今仓 += trade.Volume;
                else
                    s今仓 += trade.Volume;
            }
            else
            {
                //如果上期所,根据平仓方向区分昨今
                if (trade.ExchangeID == EnumExchange.SHFE)
                {
                    // On SHFE, a close flag other than CloseToday or Close changes no count.
                    if (trade.OffsetFlag == EnumOffsetFlagType.CloseToday)
                    {
                        // A buy that closes reduces the short side, and a sell that closes reduces
                        // the long side.
                        if (trade.Direction == EnumDirectionType.Buy)
                            s今仓 -= trade.Volume;
                        else
                            b今仓 -= trade.Volume;
                    }
                    else
                        if (trade.OffsetFlag == EnumOffsetFlagType.Close)
                        {
                            if (trade.Direction == EnumDirectionType.Buy)
                                s昨仓 -= trade.Volume;
                            else
                                b昨仓 -= trade.Volume;
                        }
                }
                else//不用区分昨今
                {
                    if (trade.Direction == EnumDirectionType.Buy)//减空头
                    {
                        // Example: with s昨仓 = 2 and s今仓 = 3, a buy-to-close of 4 lots gives cz =
                        // -2, so s昨仓 becomes 0 and s今仓 becomes 1.
                        int cz = s昨仓 - trade.Volume;
                        if (cz < 0)
                        {
                            s昨仓 = 0;
                            s今仓 += cz;
                        }
                        else
                        {
                            s昨仓 = cz;
                        }
                    }
                    else//减多头
                    {
                        int cz = b昨仓 - trade.Volume;
                        if (cz < 0)
                        {
                            b昨仓 = 0;
                            b今仓 += cz;
                        }
                        else
                        {
                            b昨仓 = cz;
                        }
                    }
                }
            }
        }
    }
}
