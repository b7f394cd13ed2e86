/*
 * Times three ways of reading the last price on every tick with HiPerfTimer, after placing one
 * sell limit order in OnStart. Order returns are collected by key in ls, and OnStop cancels any of
 * them that are still queueing. Cancel and reject events print the status message.
 */
using System;
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 测试OnTick : EventStrategyBase
    {
        int var = 0;
        public override void OnStart()
        {
            PrintLine("--->OnStart：" + SERVERTIME.ToString("HH:mm:ss.fff"));

           // The price is C.LAST plus 19, so the sell is offered above the current last close.
           OpenSell(C.LAST + 19, 1, EnumOrderType.OPT_LIMITPRICE, EnumHedgeFlag.SPECULATION);  
        }    

        public override void OnTick(TickData td)
        {
            // Each Start/Stop pair wraps a single read and Duration is printed right after Stop,
            // so each line reports only that read.
            HiPerfTimer.Start();
            double last = C.LAST;
            HiPerfTimer.Stop();
            this.PrintLine("C.LAST：" + HiPerfTimer.Duration);

            HiPerfTimer.Start();
            TickData last1 = GetLastTickData();
            HiPerfTimer.Stop();
            this.PrintLine("GetLastTickData："+HiPerfTimer.Duration);

            HiPerfTimer.Start();
            double last2 = td.LastPrice;
            HiPerfTimer.Stop();
            this.PrintLine("OnTick：" + HiPerfTimer.Duration);
        }

        public override void OnTrade(Trade trade)
        {
        }

        public override void OnBarOpen(TickData td)
        {
        }
        /// <summary>
        /// Keyed by order Key; the first Order object seen for a key is kept, and later returns for
        /// the same key do not replace it.
        /// </summary>
        Dictionary<String, Order> ls = new Dictionary<string, Order>();
        public override void OnOrderReturn(Order order)
        {
            // The ContainsKey check keeps Dictionary.Add from throwing on a repeated key, and
            // canceled orders are never recorded.
            if (order.OrderStatus != EnumOrderStatusType.CANCELED && !ls.ContainsKey(order.Key))
            {
                ls.Add(order.Key, order);
            }
        }

        public override void OnCancelOrderSucceeded(Order order)
        {
            PrintLine(order.StatusMsg);
        }
        public override void OnOrderRejected(Order order)
        {
            PrintLine(order.StatusMsg);
        }
       

        public override void OnStop()
        {
            List<Order> list = GetOrderList(EnumOrderStatusType.PARTTRADEDQUEUEING);
            // Cancels the orders recorded in OnOrderReturn that are still queued.
            foreach (Order _ord in ls.Values)
            {
                // What counts as still queued is decided by matching Key against the list fetched
                // at stop time, not by the status stored in ls.
                if (list.Exists(o => o.Key == _ord.Key))
                    CancelOrder(_ord);
            }
        }
    }
}
