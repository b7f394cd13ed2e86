/*
 * Counts ticks and prints the running count at each bar open, prints this symbol's positions when
 * the strategy starts and stops, and logs every trade report.
 */
using System.Collections.Generic;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
namespace DemoStrategy.功能测试
{
    public class 开仓平仓 : EventStrategyBase
    {
        /// <summary>
        /// Never reset, so each bar-open printout is the total since the strategy object was
        /// created, not the ticks in that bar.
        /// </summary>
        int TickCount = 0;
        bool IsTraded = false;
        int requestID = 0;
        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
            显示持仓();
        }

        public override void OnStop()
        {
            显示持仓();
        }

        /// <summary>
        /// Each line is instrument, direction, yesterday's position and today's position; an empty
        /// list prints nothing.
        /// </summary>
        public void 显示持仓()
        {
            List<Position> posList = base.GetPositionList(SYMBOL);
            foreach (Position pos in posList)
            {
                PrintLine(pos.InstrumentID + "," + pos.PosiDirection.ToString() + "," + pos.YdPosition + "," + pos.TodayPosition);
            }
        }

        public override void OnTick(TickData td)
        {
            TickCount++;
        }

        public override void OnBarOpen(TickData td)
        {
            Print(TickCount);
        }


        public override void OnTrade(Trade trade)
        {

            PrintLine("成交回报触发:" + trade.OffsetFlag + trade.Direction + trade.Volume + "手" + trade.InstrumentID);
            IsTraded = true;

        }

    }
}
