/*
 * A dual moving-average reversal strategy that flattens the symbol 20 seconds before 15:15 and
 * otherwise trades crosses of a fast and a slow average of C. OnStart fixes the cutoff time and
 * gets the instrument, whose price tick sets the limit-price offsets. OnTick checks the cutoff
 * first. It then computes the signed cross, opens the first position on the first cross, and
 * reverses on every cross after that.
 */
using System;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 双均线策略 : EventStrategyBase
	{
        [Parameter(Display = "W", Description = "", Category = "MA")]
		private int W = 1;
        [Parameter(Display = "LengthQuick", Description = "Length of MAQuick", Category = "MA")]
        private int LengthQuick = 3;
        [Parameter(Display = "LengthSlow", Description = "Length of MASlow", Category = "MA")]
        private int LengthSlow = 7;
        
        [Parameter(Display = "Qty", Description = "Qty", Category = "Trade")]
        private int Qty = 1;


        /// <summary>
        /// Set to false by the first entry and never set back to true.
        /// </summary>
        private bool CanOpen = true;
        /// <summary>
        /// Makes sure the end-of-day cancel and close run only once.
        /// </summary>
        private bool HasCloseAll = false;

        DateTime CloseTime;
        Instrument instrument = null;

        public override void OnStart()
        {
            // Built from the Year, Month and Day values at start, so the cutoff is 15:14:40 on
            // that date.
            DateTime endTime = new DateTime(Year, Month, Day, 15, 15, 0);
            CloseTime = endTime.AddSeconds(-20);
            instrument = GetInstrument(SYMBOL);
        }

        public override void OnTick()
        {
            // After the cutoff every tick returns here, so no new signals are traded.
            if (Now >= CloseTime)
            {
                if (!HasCloseAll)
                {
                    Print("***********");
                    Print("收盘平仓");
                    // Working orders are cancelled before the positions are closed.
                    CancelAllFuturesOrders(SYMBOL);
                    CloseAllFuturesPositions(SYMBOL);
                    HasCloseAll = true;
                }
                return;
            }

            // With the defaults, the fast average uses 3 ticks and the slow one 7; CROSS is 1 only
            // on an upward cross, so the downward CROSS is subtracted: 1 up, -1 down, 0 otherwise.
            DataArray maQuick = IndicatorBase.MA(C,LengthQuick);
            DataArray maSlow = IndicatorBase.MA(C,LengthSlow);
            DataArray cross = IndicatorBase.CROSS(maQuick, maSlow) - IndicatorBase.CROSS(maSlow, maQuick);


            // CanOpen is true only before the first entry; after that, each cross closes Qty lots
            // and opens Qty lots the other way.
            if (CanOpen)
            {
                if (cross.LASTVALUE > 0)
                {   
                    Print("***********");
                    Print("快速均线上穿慢速均线,开多头仓位");
                    // The buy limit is 3 price ticks above the best ask; with a tick of 0.2 and an
                    // ask of 3500, the price is 3500.6.
                    double price = ASKPRICE(1).LASTVALUE + 3 * instrument.PriceTick;
                    OpenBuy(price, Qty);
                    CanOpen = false;
                }
                else if (cross.LASTVALUE < 0)
                {
                    
                    Print("***********");
                    Print("快速均线下穿慢速均线,开空头仓位");
                    // Mirrors the buy: 3 price ticks below the best bid.
                    double price = BIDPRICE(1).LASTVALUE - 3 *instrument.PriceTick;
                    OpenSell(price, Qty);
                    CanOpen = false;
                }
                return;
            }


            

            // On a down cross, sends a CloseSell and an OpenSell of Qty lots each, at the same
            // price 3 ticks below the bid.
            if (cross.LASTVALUE < 0)
            {
                Print("快速均线下穿慢速均线,平掉持有的多单,再开空头仓位");
                double price = BIDPRICE(1).LASTVALUE - 3 * instrument.PriceTick;
                CloseSell(price, Qty);
                OpenSell(price, Qty);
                CanOpen = false;
            }
            else if (cross.LASTVALUE > 0)
            {
                // On an up cross, sends a CloseBuy and an OpenBuy of Qty lots each, at 3 ticks
                // above the ask.
                Print("快速均线上穿慢速均线,平掉持有的空单,再开多头仓位");
                double price = ASKPRICE(1).LASTVALUE + 3 * instrument.PriceTick;
                CloseBuy(price, Qty);
                OpenBuy(price, Qty);
                CanOpen = false;
            }

        }

    }
}
