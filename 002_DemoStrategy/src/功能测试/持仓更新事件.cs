/*
 * Sends one buy at the tick's ask price on the tenth tick. OnTrade and OnPosition both print a
 * microsecond local timestamp and the long position's today lots. Together these show which
 * callback arrives first and whether the position already reflects the fill.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 持仓更新事件 : EventStrategyBase
    {
        int clc = 0;
        public override void OnTick(TickData td)
        {
            clc++;
            if (clc == 10)
            {
                OpenBuy(td.AskPrice1, 1, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
            }
        }
        public override void OnTrade(Trade trade)
        {
            PrintLine("OnTrade:" + DateTime.Now.ToString("HH:mm:ss.ffffff"));
            Position pos = GetPosition(SYMBOL, EnumDirectionType.Buy);
            PrintLine("OnTrade:" + pos.TodayPosition);
        }
        public override void OnPosition(Trade trade)
        {
            PrintLine("OnPosition:" + DateTime.Now.ToString("HH:mm:ss.ffffff"));
            Position pos = GetPosition(SYMBOL, EnumDirectionType.Buy);
            PrintLine("OnPosition:" + pos.TodayPosition);
        }
    }
}
