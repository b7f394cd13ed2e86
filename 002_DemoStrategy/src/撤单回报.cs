/*
 * Walks through order cancellation using a tick counter. On tick 5 and tick 10 it sends one-lot
 * limit buys, and on every tick it prints the queued, unfilled orders. On tick 15 it cancels the
 * first queued order, and once the counter passes 100 it resets it and stops the strategy. The
 * order, trade, and cancel success and failure callbacks print each report.
 */
using System.Collections.Generic;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 撤单回报 : EventStrategyBase
	{
        private int  clc = 0;
        
        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
        }

        public override void OnTick()
        {
            this.clc++;
            // The ask is read on every tick but used only on tick 10.
            double buyPrice = ASKPRICE(1).LASTVALUE;

            if (clc == 5)
            {
                // This limit buy is priced at -100, far from any market price.
                OpenBuy(-100, 1);          // 提交限价单委托
            }
            if(clc == 10)
            {
                OpenBuy(buyPrice, 1);          // 提交限价单委托
            }

            
            // The list is read again on every tick; each pass of the loop prints the same total
            // count.
            List<Order> orderList = GetOrderList(EnumOrderStatusType.NoTradeQueueing);
            foreach (Order order in orderList)
            {
                Print("可撤单列表中有:" + orderList.Count + "条记录,下单时间是" + order.InsertTime);
            }
            // Only the first queued order is cancelled; if none is queued at tick 15, no cancel is
            // sent.
            if (clc == 15)
            {
                if (orderList.Count > 0)
                {
                    Print("发出撤单指令");
                    CancelFuturesOrder(orderList[0].Key);   // 执行撤单
                }
                
            }
            if (clc > 100)
            {
                Print("=============");
                clc = 0;
                Stop(); 
            }    
        }

        public override void OnOrderReturn(Order order)
        {
            Print("报单回报,状态=" + order.OrderStatus);
        }

        public override void OnTrade(Trade trade)
        {
            Print("成交回报:成交了" + trade.Volume + "手");
        }

        public override void OnCancelOrderSucceeded(Order order)
        {
            Print("撤单成功回报:" + order.StatusMsg);
        }

        public override void OnCancelOrderFailed(Order order)
        {
            Print("撤单失败：" + order.StatusMsg);
        }
    }
}
