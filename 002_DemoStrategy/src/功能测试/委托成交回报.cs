/*
 * Sends one batch of test orders on the first tick, then prints what the order-return, rejection
 * and trade callbacks report. flag makes the batch run only once. t1 is stamped when the batch is
 * sent and t2 on each rejection or trade, so every elapsed time printed is measured from that
 * single submission rather than from the order the event belongs to.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using System;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 异步交易方式范例，展示不同行为下，委托合约、委托成交回报事件上获取的信息。
    /// </summary>
    public class 委托成交回报 : EventStrategyBase
    {
        bool flag = true; 
        int clc = 0;
        int requestid = 0;
        private DateTime t1;
        private DateTime t2;

        public override void OnStart()
        {
        }

        public override void OnTick(TickData td)
        {
            if (flag)
            {
                // flag is cleared before any order is sent, so later ticks skip this block even if
                // submission fails.
                flag = false;

                PrintLine("提交限价单委托");
                t1 = Now; 
                // When SECURITY is set, three buys of 100 go out: one at the best ask, one 10
                // below it, and one 10 above the upper limit price. Otherwise a single futures
                // open buy of 1 lot is placed at 10 below the ask.
                if (SECURITY!=null)
                {
                    requestid = Buy(ASKPRICE(1).LASTVALUE, 1 * 100);
                    Buy(ASKPRICE(1).LASTVALUE - 10, 1 * 100);
                    Buy(UPPERLIMITPRICE + 10, 1 * 100);
                    
                    
                }
                else
                {
                    requestid = OpenBuy(ASKPRICE(1).LASTVALUE - 10, 1);
                }
            }
        }

        public override void OnBarOpen(TickData td)
        {
        }

        public override void OnOrderRejected(Order order)
        {
            t2 = Now;
            TimeSpan ts =  t2 - t1;
            PrintLine("共耗时:" + ts.TotalMilliseconds + "毫秒");
            PrintLine("***************");
            PrintLine("OnOrderRejected委托回报:" + order.StatusMsg);
            PrintLine("状态=" + order.OrderStatus);
        }
        public override void OnOrderReturn(Order order)
        {

            
            PrintLine("SysID:" + order.OrderSysID + "状态=" + order.OrderStatus + "，提交状态=" + order.StatusMsg);
        }

        public override void OnTrade(Trade trade)
        {
            t2 = Now;
            TimeSpan ts = t2 - t1;
            PrintLine("共耗时:" + ts.TotalMilliseconds + "毫秒");
            PrintLine("***************");
            PrintLine("成交回报:" + trade.OrderSysID);
            // For each direction, the printed holding is yesterday's position plus today's, read
            // fresh after every fill.
            List<Position> positionlist = GetPositionList(SYMBOL);
            for (int i = 0; i < positionlist.Count; i++)
            {
                PrintLine(SYMBOL + "当前" + positionlist[i].PosiDirection + "仓持仓=" + (positionlist[i].YdPosition + positionlist[i].TodayPosition));
            }
            PrintLine(trade.OrderRef + "   OnTrade   " + trade.OrderSysID);
        }
    }
}
