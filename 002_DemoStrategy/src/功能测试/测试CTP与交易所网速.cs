/*
 * Times one order: records the send time, stamps each order return by its exchange ID and fill
 * state, stamps the trade and stops, then prints latency estimates in OnStop.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 测试CTP与交易所网速 : EventStrategyBase
    {
        DateTime t1;//用户端发出信号时间
        DateTime t2;//CTP端收到CTP返回的未成Order时间
        DateTime t3;//CTP端收到交易所返回的未成Order时间
        DateTime t4;//CTP端收到交易所返回的成交Order时间
        DateTime t5;//CTP端收到交易所返回的Trade时间
        public override void OnStart()
        {
            t1 = Now;
            OpenBuy(C.LAST + INSTRUMENT.PriceTick*3, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
        }
        public override void OnOrderReturn(Order order)
        {
            // An empty OrderSysID counts as the CTP acknowledgement, a non-empty one not fully
            // traded as the exchange acknowledgement, and a fully traded one as the fill.
            if (order.OrderSysID == "")
                t2 = Now;
            else if (order.OrderSysID != "" && order.OrderStatus != EnumOrderStatusType.AllTraded)
                t3 = Now;
            else if (order.OrderSysID != "" && order.OrderStatus == EnumOrderStatusType.AllTraded)
                t4 = Now;
        }
        public override void OnTrade(Trade trade)
        {
            t5 = Now;
            Stop();
        }

        public override void OnStop()
        {
            // Round-trip spans are halved to give one-way times: with t2-t1 at 40 ms and t3-t1 at
            // 100 ms, the lines print 20 ms, 50 ms and 30 ms.
            PrintLine("用户端到CTP的网络时间：" + (t2 - t1).TotalMilliseconds / 2 + "ms");
            PrintLine("用户端到交易所的网络时间：" + (t3 - t1).TotalMilliseconds / 2 + "ms");
            PrintLine("CTP到交易所的网络时间：" + ((t3 - t1).TotalMilliseconds / 2 - (t2 - t1).TotalMilliseconds / 2) + "ms");
            PrintLine("在成交之后，Trade和Order的延时：" + (t5 - t4).TotalMilliseconds + "ms");
        }
    }
}
