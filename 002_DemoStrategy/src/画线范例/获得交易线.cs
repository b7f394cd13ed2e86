/*
 * Opens at most one position at a time when the last close crosses a trade line drawn on the
 * chart. On each tick the strategy looks up the two lines named by the parameters. An upward cross
 * of the upper line buys one tick above the last close, and a downward cross of the lower line
 * sells one tick below it. canOpen blocks further entries once an order is sent, and OnTrade sets
 * it again only when a non-opening trade arrives.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using System.Windows.Forms;

namespace DemoStrategy.画线范例
{
    public class 获得交易线:EventStrategyBase
    {
        [Parameter(Display = "压力线", Description = "", Category = "参数")]
        private string UpLineName = "压力线";
        [Parameter(Display = "支撑线", Description = "", Category = "参数")]
        private string DownLineName = "支撑线";

        /// <summary>
        /// Gate shared by OnTick and OnTrade: the second branch in OnTick also checks it after the
        /// first may clear it, so a single tick sends at most one entry order.
        /// </summary>
        private bool canOpen = true;
        private int flag = 0;

        public override void OnStart()
        {
            CreateChart("");
        }

        public override void OnTick(TickData td)
        {
            // Lines are looked up again on every tick, so a line added or renamed on the chart is
            // picked up without a restart; a null result skips that side's branch.
            LineKB upLine = GetTradeLine(SYMBOL, UpLineName);
            LineKB downLine = GetTradeLine(SYMBOL, DownLineName);

            DataArray crossDa;
            //如果现在可以开仓并且压力线不为空
            if (canOpen && upLine != null)
            {
                //判断现在是否有效突破
                crossDa = CROSS(C, upLine.GetLineData());
                //如果出现突破
                if (crossDa.LAST > 0)
                {
                    //以一个更差的价格买入，以确保成交
                    OpenBuy(C.LAST + INSTRUMENT.PriceTick);
                    //一定时间内仅做一次交易
                    canOpen = false;
                }
            }
            //如果现在可以开仓并且支撑线不为空
            if (canOpen && downLine != null)
            {
                //判断现在是否有效突破
                crossDa = CROSS(downLine.GetLineData(), C);
                //如果出现突破
                if (crossDa.LAST > 0)
                {
                    //以一个更差的价格卖出，以确保成交
                    OpenSell(C.LAST - INSTRUMENT.PriceTick);
                    //一定时间内仅做一次交易
                    canOpen = false;
                }
            }

        }

        /// <summary>
        /// Only a non-opening trade re-enables entries; an opening trade just records its direction
        /// in flag, 1 for a buy and 2 otherwise.
        /// </summary>
        public override void OnTrade(Trade trade)
        {
            //如果是开仓
            if (trade.OffsetFlag == EnumOffsetFlagType.OPEN)
            {
                if (trade.Direction == EnumDirectionType.BUY)
                {
                    flag = 1;
                }
                else
                {
                    flag = 2;
                }

            }
            else
            {
                canOpen = true;
            }
        }
     
    }
}
