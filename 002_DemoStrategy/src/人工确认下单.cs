/*
 * On every tick, prints the symbol, server time and last price. When the 120-period average of C
 * crosses above the 240-period average, it asks the user in a dialog and buys Qty lots at the best
 * ask only if the user confirms.
 */
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
    public class 人工确认下单 : EventStrategyBase
    {
        /// <summary>
        /// Lots per order, which the user can set as a strategy parameter.
        /// </summary>
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        private int Qty = 1;

        public override void OnStart()
        {
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
        }

        public override void OnOrderRejected(Order order)
        {
        }

        public override void OnOrderReturn(Order order)
        {
        }

        public override void OnTick()
        {
            DataArray cross = IndicatorBase.CROSS(IndicatorBase.MA(C, 120), IndicatorBase.MA(C, 240));

            Print(SYMBOL + ":" + SERVERTIME + ":" + C.LASTVALUE);
            // The dialog opens again on any later tick whose cross value is positive.
            if (cross.LASTVALUE > 0)
            {
                if (ShowConfirmDialog("是否要开仓"))
                {
                    OpenBuy(ASKPRICE(1).LASTVALUE, Qty);
                }
            }
        }


    }
}
