/*
 * Two scheduled tasks start the strategy at 15:10:00 and stop it at 15:11:00. Starting buys Qty
 * lots at the best ask. Every tick prints the symbol, the server time to the millisecond and the
 * last price.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
    public class 定时任务 : EventStrategyBase
    {
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        private int Qty = 1;

        /// <summary>
        /// The time string sets when this method runs.
        /// </summary>
        [StrategyTask("15:10:00")]
        public void mytask1()
        {
            Start();
        }

        /// <summary>
        /// At 15:11:00 the strategy stops, and OnStop sells back the Qty lots bought at start.
        /// </summary>
        [StrategyTask("15:11:00")]
        public void mytask2()
        {
            Stop();
        }

        public override void OnStart()
        {
            OpenBuy(ASKPRICE(1).LASTVALUE, Qty);
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
            CloseSell(BIDPRICE(1).LASTVALUE, Qty);
        }

        public override void OnOrderRejected(Order order)
        {
        }

        public override void OnOrderReturn(Order order)
        {
        }

        public override void OnTick()
        {
            // The format HH:mm:ss.fff prints a time such as 15:10:03.250.
            Print(SYMBOL + ":" + SERVERTIME.ToString("HH:mm:ss.fff") + "->" + C.LASTVALUE);
        }
    }
}
