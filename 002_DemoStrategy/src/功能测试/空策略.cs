/*
 * Places one limit buy 20 below the last close on the first tick, then on every bar open cancels
 * this strategy's still-queued orders on the symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 空策略 : EventStrategyBase
    {
        bool canopen = true;
        double[] dd = new double[20000];
        public override void OnStart()
        {
            CreateChart();
        }

        public override void OnTick(TickData td)
        {
            if (canopen)
            {
                // canopen is cleared before the order goes out, so later ticks never place another
                // one.
                canopen = false;
                OpenBuy(C.LAST-20, 1, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
            }
        }

        public override void OnBarOpen(TickData td)
        {
            List<Order> list = GetAllOrderList();

            if (list != null && list.Count > 0)
            {
                foreach (Order order in list)
                {
                    if (order.InstrumentID == SYMBOL)
                    {
                        // An order is cancelled only if it is queued with no fill or with a
                        // partial fill, it is on SYMBOL, and its Key appears in ORDER_KEY_LIST.
                        if (order.OrderStatus == EnumOrderStatusType.NoTradeQueueing || order.OrderStatus == EnumOrderStatusType.PartTradedQueueing)
                        {
                            if (ORDER_KEY_LIST.Contains(order.Key))
                            {
                                CancelOrder(order);
                            }
                        }
                    }
                }
            }
        }
    }

}
