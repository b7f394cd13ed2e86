/*
 * On every tick, fetches the position detail list for the current symbol and prints each detail's
 * close amount on its own line.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 查询持仓明细 : EventStrategyBase
    {
        int clc = 0;
        public override void OnTick(TickData td)
        {
            List<FuturesPositionDetail> lfpd = GetFuturesPositionDetailList(SYMBOL);
            foreach (FuturesPositionDetail fpd in lfpd)
            {
                PrintLine(fpd.CloseAmount);
            }
        }
    }
}
