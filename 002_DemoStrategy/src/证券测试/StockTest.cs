/*
 * Runs a fixed order script counted in ticks and prints the positions for SYMBOL at start and
 * stop. At tick 20 it places a buy one below the best ask, and at tick 40 it cancels that order by
 * its request ID. At tick 60 it buys at the ask, and at tick 80 it sells 100 of 601098.SSE only if
 * OnTrade has reported a fill.
 */
using System;
using System.Collections.Generic;

using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.证券测试
{
    public class StockTest : EventStrategyBase
    {
        /// <summary>
        /// Each step fires on one exact count, so it runs at most once.
        /// </summary>
        int TickCount = 0;
        /// <summary>
        /// If no fill has arrived by tick 80, the sell is skipped for good.
        /// </summary>
        Boolean IsTraded = false;
        int requestID = 0;

        /// <summary>
        /// 策略启动时被检测触发的自定义过程函数
        /// </summary>
        public override void OnStart()
        {
            显示持仓();
        }

        /// <summary>
        /// 策略停止时被检测触发的自定义过程函数
        /// </summary>
        public override void OnStop()
        {
            显示持仓();
        }

        /// <summary>
        /// 显示持仓过程
        /// </summary>
        public void 显示持仓()
        {
            // Prints yesterday's and today's quantity for each position.
            List<Position> posList = GetPositionList(SYMBOL);
            foreach (Position posn in posList)
            {
                PrintLine(posn.InstrumentID + "," + posn.PosiDirection.ToString() + "," + posn.YdPosition +
                ",_" + posn.TodayPosition);
            }
        }

        /// <summary>
        /// 行情数据驱动事件
        /// </summary>
        /// <param name="td">数据包</param>
        public override void OnTick(TickData td)
        {
            TickCount++;

            if (TickCount == 20)
            {
                //{ 做多 }
                double pa = ASKPRICE(1).LASTVALUE - 1;
                PrintLine("现在开个成交不了的委托");
                // Example: an ask of 10.50 gives 9.50, low enough to stay unfilled until the
                // tick-40 cancel.
                requestID = Buy(pa, 200);
            }
            if (TickCount == 40)
            {
                //{:在第40个ticker处，撤单。}
                Order od = GetOrderByRequestID(requestID);
                PrintLine("现在撤单");
                CancelOrder(od);
            }
            if (TickCount == 60)
            {
                //{ 做多 }
                double pa = ASKPRICE(1).LASTVALUE;
                PrintLine("现在买入");
                Buy(pa, 200);
            }
            if (IsTraded && TickCount == 80)
            {
                IsTraded = false;
                //{:第80个ticker处，卖出}
                double pb = BIDPRICE(1).LASTVALUE;
                PrintLine("现在卖出");
                Sell(pb, 100, "601098.SSE");//卖出股票
            }

        }

        /// <summary>
        /// 成交回报驱动事件,判断本地委托是否成交
        /// </summary>
        /// <param name="trade">成交数据</param>
        public override void OnTrade(Trade trade)
        {
            PrintLine("成交回报触发:" + trade.OffsetFlag + trade.Direction + trade.Volume + "手" + trade.InstrumentID);
            IsTraded = true;//触发变量
        }

    }
}
