/*
 * Places one speculative limit buy of Qty lots, priced 50 below the best ask, when the strategy
 * starts. Each tick prints SYMBOL, the server time and the last close. Every open order for SYMBOL
 * is cancelled when the strategy stops.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 这个策略演示了策略如何撤单
    /// </summary>
    public class 撤单: EventStrategyBase
    {
        [Parameter(Display = "下单量", Description = "每次下单的手数",Category="参数")]
        int Qty = 1;

        public override void OnStart()
        {
            OpenBuy(ASKPRICE(1).LASTVALUE-50, Qty, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
        }

        public override void OnResume()
        {
        }
        public override void OnStop()
        {
            CancelAllOrders(SYMBOL);
        }

        public override void OnOrderRejected(Order order)
        {
        }
        public override void OnOrderReturn(Order order)
        {
        }
        public override void OnTick(TickData td)
        {
            PrintLine(SYMBOL + ":" + SERVERTIME.ToString("HH:mm:ss.fff") + "->" + C.LASTVALUE);
        }




    }
}
