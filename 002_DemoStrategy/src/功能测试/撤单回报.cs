/*
 * Walks through an order's life for a cancel demo: on the 5th tick it places one limit buy below
 * the best ask, on the 150th tick it cancels the first order still queueing, and each order,
 * reject, trade and cancel event prints a line.
 */
using System.Collections.Generic;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 撤单回报 : EventStrategyBase
    {
        int clc = 0;
        public override void OnStart()
        {
        }

        public override void OnTick(TickData td)
        {
            // clc counts every tick and is compared with ==, so the order and the cancel each
            // happen once, on exactly the 5th and 150th tick.
            clc++;
            double askPrice = ASKPRICE(1).LASTVALUE;
            if (clc == 5)
            {
                // Priced 10 below the first ask, so it sits below the best offer when sent.
                OpenBuy(askPrice - 10, 1, EnumOrderType.OPT_LIMITPRICE, EnumHedgeFlag.SPECULATION);
            }
            if (clc == 150)
            {
                PrintLine("发出撤单指令");
                // Only orders in the PARTTRADEDQUEUEING status are candidates; if none are left
                // the cancel is skipped.
                List<Order> unCompletedOrderList = GetOrderList(EnumOrderStatusType.PARTTRADEDQUEUEING);
                if (unCompletedOrderList.Count > 0)
                    CancelOrder(unCompletedOrderList[0]);
            }
        }

        public override void OnOrderReturn(Order order)
        {
            PrintLine("报单回报,状态=" + order.OrderStatus);
            // The count is repeated on every line, one line per queueing order; with no such order
            // only the status line is printed.
            List<Order> clist = GetOrderList(EnumOrderStatusType.PARTTRADEDQUEUEING);
            foreach (Order _order in clist)
            {
                PrintLine("可撤单列表中有:" + clist.Count + "条记录,下单时间是" + _order.InsertTime);
            }
        }
        public override void OnOrderRejected(Order order)
        {
            PrintLine("报单拒绝,状态=" + order.OrderStatus);
        }

        public override void OnTrade(Trade trade)
        {
            PrintLine("成交回报:成交了" + trade.Volume + "手");
        }

        public override void OnCancelOrderSucceeded(Order order)
        {
            int volume = order.VolumeTotalOriginal - order.VolumeTraded;
            PrintLine("撤单成功回报:" + order.StatusMsg);
        }

        public override void OnCancelOrderFailed(Order order)
        {
            PrintLine("撤单失败：" + order.StatusMsg);
        }

    }

}
