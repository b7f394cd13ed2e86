/*
 * Every tenth tick places a limit buy 10 below the best ask; every tick lists each not fully
 * traded order on the symbol by request ID and direction, then prints a separator line.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 获取未成交委托 : EventStrategyBase
    {
        int i = 0;
        public override void OnTick(TickData td)
        {
            i++;

            if (i % 10 == 0)
            {
                OpenBuy(ASKPRICE(1).LAST - 10, 1, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
            }

            

            List<Order> list = GetUnAllTradedOrderList(SYMBOL);
            for (int j = 0; j < list.Count; j++)
            {
                PrintLine(list[j].RequestID + "：" + list[j].OrderDirection);
            }
            PrintLine("------------------------------------------");

        }
    }
}
