/*
 * Buys one lot at the best ask on the first tick. When that opening fill is reported, it sends a
 * one-lot CloseSell and a one-lot OpenSell at the best bid. Every fill and every rejected order is
 * printed, with the rejection reason.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 反手保证金不足 : EventStrategyBase
	{
        private int OpenCount = 0;
        private int TrdN = 0;


        public override void OnTick()
        {
            // OpenCount is raised before the order is sent, so no later tick places another buy.
            if (OpenCount < 1)
            {
                double askPrice = ASKPRICE(1).LASTVALUE;

                OpenCount++;

                Print("*************");
                Print("首次开仓信号激进打单，提交限价单委托，OpenCount=" + OpenCount);
                OpenBuy(askPrice, 1);
                return;
            }
        }

        public override void OnTrade(Trade trade)
        {
            Print("成交回报触发:" + trade.OffsetFlag + trade.Direction + trade.Volume + "手" + trade.InstrumentID);

            // Only the first opening fill leads to a reversal: the reverse open raises OpenCount, so
            // its own fill and the closing fills are ignored and it does not loop.
            if (trade.OffsetFlag == EnumOffsetFlagType.Open)
            {
                if (OpenCount < 2)
                {
                    // TrdN adds up the volume of opening fills handled while OpenCount is below 2.
                    TrdN += trade.Volume;

                    double bidPrice = BIDPRICE(1).LASTVALUE;
                    Print("*************" );
                    Print("发现开仓成交，成交手=" + trade.Volume + ",立刻平仓！!");                    
                    CloseSell(bidPrice, 1);
                    Print("同时反手开仓");
                    OpenSell(bidPrice, 1);
                    OpenCount++;
                }
            }
        }

        public override void OnOrderRejected(Order order)
        {
            Print("委托被拒绝:" + order.OffsetFlag + order.OrderDirection + order.VolumeTotalOriginal + "手" + order.InstrumentID + ",委托拒绝原因:" + order.StatusMsg);
        }
    }
}
