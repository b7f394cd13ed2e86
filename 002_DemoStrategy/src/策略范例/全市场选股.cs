/*
 * Screens every SZA/SHA stock listed in Global.dtStocks and trades them all off one tick stream.
 * OnStart loads held long positions first, then builds a symbol object for each stock and queues
 * the ones not already held for buying. Each tick BuyStock buys queued stocks that rose enough
 * above yesterday's close, and SellStock sells yesterday's holdings that fell enough below cost.
 * Each dictionary entry is removed once its order is sent, so a stock gets at most one order per
 * side.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;
using System.Collections.Generic;

namespace DemoStrategy.策略范例
{
    /// <summary>
    /// 全市场选股
    /// </summary>
    public class 全市场选股 : EventStrategyBase
    {
        #region 变量区域―――――――――――――――――――――――――――――――――――――――――――――――
        // 内置参数
        [Parameter(Display = "每股交易金额（元）", Description = "每股交易金额", Category = "参数")]
        private double TradeAmount = 100000;

        [Parameter(Display = "比昨日收盘价高百分比", Description = "比昨日收盘价高百分比", Category = "参数")]
        private double OverPreclose = 0.05;

        /// <summary>
        /// Despite its label, SellStock compares this against the position cost, not against a
        /// tracked high.
        /// </summary>
        [Parameter(Display = "成交后最高价回撤百分比", Description = "成交后最高价回撤百分比", Category = "最新价")]
        private double UnderHighestPrice = 0.05;
        #endregion

        #region 全局对象区域―――――――――――――――――――――――――――――――――――――――――――――
        //定义变量，以便OnStart，OnTick等函数都可以访问
        Dictionary<string, Position> StockPositionList = new Dictionary<string, Position>();
        Dictionary<string, EventStrategyBase> AllStockList = new Dictionary<string, EventStrategyBase>();
        /// <summary>
        /// Held symbols are left out of this queue, so only stocks not already owned can be bought.
        /// </summary>
        Dictionary<string, EventStrategyBase> WaitTradeStockList = new Dictionary<string, EventStrategyBase>();

        #endregion

        #region 事件驱动区域———————————————―――――――――――――――――――――――――――――――――――
        /// <summary>
        /// LoadPosition must run first, because LoadStockData uses StockPositionList to keep held
        /// stocks out of the buy queue.
        /// </summary>
        public override void OnStart()
        {
            // 获取交易对象
            LoadPosition();
            LoadStockData();
        }


        private void LoadPosition()
        {
            StockPositionList.Clear();
            List<Position> positionlist = GetPositionList(EnumDirectionType.BUY);
            foreach (Position p in positionlist)
            {
                // Dictionary.Add throws ArgumentException on a repeated InstrumentID.
                StockPositionList.Add(p.InstrumentID, p);
            }
        }

        private void LoadStockData()
        {
            AllStockList.Clear();
            for (int i = 0; i < Global.dtStocks.Rows.Count; i++)
            {
                string marketcode = Global.dtStocks.Rows[i]["产品代码"].ToString();
                PrintLine(i + "/" + Global.dtStocks.Rows.Count + " " + Global.dtStocks.Rows[i]["合约"]);
                if (marketcode == "SZA" || marketcode == "SHA")
                {
                    string symbol = Global.dtStocks.Rows[i]["合约"].ToString();
                    EventStrategyBase stock = CreateSymbolData(symbol);

                    AllStockList.Add(symbol, stock);
                    if (!StockPositionList.ContainsKey(symbol))
                    {
                        WaitTradeStockList.Add(symbol, stock);
                    }
                }
            }
        }

        public override void OnTick(TickData td)
        {
            BuyStock();
            SellStock();
        }

        /// <summary>
        /// Iterates a copy of the queue's values so entries can be removed inside the loop. Order
        /// size is a whole number of 100-share lots: 100000 / 12.34 / 100 = 81.04, floored to 81,
        /// gives 8100 shares, priced at the upper limit.
        /// </summary>
        private void BuyStock()
        {
            //遍历等待买入的股票
            foreach (EventStrategyBase stock in new List<EventStrategyBase>(WaitTradeStockList.Values))
            {
                //最新价有效
                if (Double.IsNaN(stock.CLOSE.LAST))
                {
                    continue;
                }

                //卖一价有效（涨停无卖盘时不买，否则手数无法计算）
                if (!(stock.ASKPRICE(1).LAST > 0))
                {
                    // A NaN ask also fails the > 0 test, so this check guards the quantity
                    // division as well.
                    continue;
                }

                //比昨收价上涨超过OverPreclose
                if ((stock.CLOSE.LAST - stock.PRECLOSEPRICE) / stock.PRECLOSEPRICE < OverPreclose)
                {
                    // Example: previous close 10.00 and last 10.60 give 0.06, which is at least
                    // 0.05, so the stock is bought.
                    continue;
                }

                //买入
                Buy(stock.UPPERLIMITPRICE, (int)Math.Floor(TradeAmount / stock.ASKPRICE(1).LAST / 100) * 100, stock.SYMBOL);

                //然后从容器队列中删除，保证下不会重复买入
                WaitTradeStockList.Remove(stock.SYMBOL);
            }
        }

        /// <summary>
        /// Only yesterday's volume is sold, and a removed position is not reloaded until OnStart
        /// runs again.
        /// </summary>
        private void SellStock()
        {
            //遍历持仓的股票
            foreach (Position p in new List<Position>(StockPositionList.Values))
            {
                //昨日仓位大于0
                if (p.YdPosition <= 0)
                {
                    continue;
                }

                //是否在要监视的股票池中
                if (!AllStockList.ContainsKey(p.InstrumentID))
                {
                    continue;
                }

                //取出Symbol对象
                EventStrategyBase symbol = AllStockList[p.InstrumentID];

                //最新价相对持仓成本回撤UnderHighestPrice
                if ((symbol.CLOSE.LAST - p.PositionCost) / p.PositionCost > -1 * UnderHighestPrice)
                {
                    // Example: cost 20.00 and last 18.90 give -0.055, which is not above -0.05, so
                    // it sells at best bid minus 1% of yesterday's close: 18.90 - 0.195 = 18.705.
                    continue;
                }

                //从买一价下调昨收价的1%，以这个价位卖出
                double limitprice = symbol.BIDPRICE(1).LAST - symbol.PRECLOSEPRICE * 0.01;

                //卖出
                Sell(limitprice, p.YdPosition, symbol.SYMBOL);

                //然后从持仓队列中删除，保证不会重复卖出
                StockPositionList.Remove(p.InstrumentID);
            }
        }

        #endregion
    }
}
