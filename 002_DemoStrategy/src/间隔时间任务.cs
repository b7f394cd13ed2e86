/*
 * Opens and closes a long and a short of Qty lots each on a timer. OnStart starts the timer with
 * an interval of 5000 and buys Qty lots. Each timer call sets tradestatus through
 * checkPositionList. It then opens a buy at the bid and a sell at the ask when flat, or closes
 * both sides when each holds Qty lots today. Every tick prints a time-stamped last price, and
 * OnStop sends one CloseBuy of Qty lots at the bid.
 */
using System.Collections.Generic;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 间隔时间任务 : EventStrategyBase
	{
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        private int Qty = 1;
        /// <summary>
        /// 0 means do nothing, 1 means close both sides, 2 means open both sides; only
        /// checkPositionList sets it to 1 or 2.
        /// </summary>
        int tradestatus = 0;

        /// <summary>
        /// Status 1 means exactly two positions of Qty lots each for today, so they should be
        /// closed; status 2 means nothing is open, so both sides should be opened.
        /// </summary>
        public void checkPositionList()
        {
            List<Position> PositionList = GetAllPositionList();
            // Only indexes 0 and 1 are checked. Any other position count, or two positions with
            // other lot sizes, gives status 0, and the timer call then does nothing.
            if (PositionList.Count == 2 && PositionList[0].TodayPosition == Qty && PositionList[1].TodayPosition == Qty)
            {
                tradestatus = 1;
            }
            else if (PositionList.Count == 0 || (PositionList.Count == 2 && PositionList[0].TodayPosition == 0 && PositionList[1].TodayPosition == 0))
            {
                tradestatus = 2;
            }
            else
            {
                tradestatus = 0;
            }
        }

        public void mytask(object o)
        {
            // The status is recomputed from the live position list on every call, so it never
            // depends on the previous call's result.
            checkPositionList();
            if (tradestatus == 2)
            {
                OpenBuy(BIDPRICE(1).LASTVALUE, Qty);
                OpenSell(ASKPRICE(1).LASTVALUE, Qty);
                // Reset after ordering, although the next call recomputes it anyway.
                tradestatus = 0;
            }

            if (tradestatus == 1 )
            {
                // Closing uses the reverse prices: the bid for CloseBuy and the ask for CloseSell.
                CloseBuy(BIDPRICE(1).LASTVALUE, Qty);
                CloseSell(ASKPRICE(1).LASTVALUE, Qty);
                tradestatus = 0;
            }

        }

        public override void OnStart()
        {
            StarTimer(5000, mytask);
            OpenBuy(BIDPRICE(1).LASTVALUE, Qty);
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
            CloseBuy(BIDPRICE(1).LASTVALUE, Qty);
        }

        public override void OnOrderRejected(Order order)
        {
        }

        public override void OnOrderReturn(Order order)
        {
        }

        public override void OnTick()
        {
            Print(SYMBOL+":" + SERVERTIME.ToString("HH:mm:ss.fff") + "->" + C.LASTVALUE);
        }
	}
}
