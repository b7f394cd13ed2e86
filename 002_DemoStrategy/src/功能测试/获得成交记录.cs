/*
 * Prints the trade time of each trade recorded for the current symbol, once at start.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 获得成交记录 : EventStrategyBase
    {
        public override void OnStart()
        {
            List<Trade> list = GetTradeList(SYMBOL);
            for (int i = 0; i < list.Count; i++)
            {
                PrintLine("成交时间" + list[i].TradeTime);
            }
        }
    }
}
