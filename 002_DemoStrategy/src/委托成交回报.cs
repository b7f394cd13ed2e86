/*
 * Places a single one-lot buy at the best ask on the fourth tick, then prints the order and trade
 * callbacks that follow. After each fill it lists the symbol's positions with their total lots.
 */
using System.Collections.Generic;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
    public class 委托成交回报 : EventStrategyBase
    {
        int clc = 0;
        bool flag = true;

        public override void OnStart()
        {
        }

        public override void OnTick()
        {
            this.clc++;
            // The counter is raised before this check, so clc first exceeds 3 on the fourth tick.
            if (clc > 3 && flag)
            {
                // The flag is cleared before the order is sent, so only one order is placed
                // however many ticks follow.
                flag = false;
                Print("提交限价单委托");
                OpenBuy(ASKPRICE(1).LASTVALUE, 1);          // 提交限价单委托
            }

        }

        public override void OnOrderReturn(Order order)
        {
            Print("***************");
            Print("委托回报:" + order.StatusMsg);
            Print("状态=" + order.OrderStatus);
        }

        public override void OnTrade(Trade trade)
        {
            Print("***************");
            Print("成交回报:" + trade);

            List<Position> posList = GetPositionList(SYMBOL);
            for (int i = 0; i < posList.Count; i++)
            {
                // Total lots are yesterday's position plus today's.
                Print(SYMBOL+"当前"+ posList[i].PosiDirection + "仓持仓="+(posList[i].YdPosition+ posList[i].TodayPosition));
            }
        }

    }
}
