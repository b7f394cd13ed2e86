/*
 * Trades the spread between the loaded symbol and a second symbol against its historical average.
 * OnStart loads one-second history for both, stores the second symbol's average close minus its
 * own, and unloads the history. After the time filter, OnTick opens both legs once the absolute
 * spread leaves a band around that average, then closes both legs once it crosses to the opposite
 * side. canOpen and canClose gate the two phases. OnTrade counts fills so that each phase begins
 * only after both legs of the previous one have traded.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
    public class 价差套利 : EventStrategyBase
    {
        /// <summary>
        /// Band width as a fraction of the average: with |avgSpread| 10 and Times 0.2, entries
        /// trigger above 12 or below 8.
        /// </summary>
        [Parameter(Display = "倍数", Description = "超过平均值的倍数，就开仓或平仓", Category = "参数")]
        private double Times = 0.2;

        /// <summary>
        /// Slippage in ticks, applied only to closing orders: 2 ticks of 0.2 move the price 0.4
        /// beyond the quote.
        /// </summary>
        [Parameter(Display = "滑点", Description = "超过平均值的倍数，就开仓或平仓", Category = "参数")]
        private double PriceTick = 2;

        private EventStrategyBase IF1404 = null;
        private double avgSpread = 0;
        /// <summary>
        /// canOpen and canClose mark the phase; greaterThanAvg picks the exit test and buyIF1404
        /// picks each leg's closing direction.
        /// </summary>
        private bool canOpen = true;
        private bool canClose = false;
        private bool greaterThanAvg = true;
        private bool buyIF1404 = true;
        /// <summary>
        /// Fills counted in the current phase; it reaches 2 when both legs of an open or a close
        /// have traded.
        /// </summary>
        private int Count = 0;

        public override void OnStart()
        {

            CreateChart("");
            IF1404 = CreateSymbolData("IF1404");
            LoadHisData(EnumDataCycle.SECOND, 1);
            IF1404.LoadHisData(EnumDataCycle.SECOND, 1);
            // Read between the load and unload calls; the sign is second symbol minus own symbol,
            // and only its absolute value is used later.
            avgSpread = IF1404.C.AVG - C.AVG;
            UnLoadHisData();
            IF1404.UnLoadHisData();
            PrintLine("历史价差平均值为:" + avgSpread);
        }


        /// <summary>
        /// Ticks before 09:15:00 server time are ignored; the string comparison works because the
        /// HH:mm:ss format has a fixed width.
        /// </summary>
        public override void OnTick(TickData td)
        {
            //时间过滤
            if (SERVERTIME.ToString("HH:mm:ss").CompareTo("09:15:00") < 0) return;

            //收到Tick先检测是否可以开仓           
            if (canOpen)
            {
                //当前价差大于历史平均值，做空价差
                if (Math.Abs(IF1404.C.LAST - C.LAST) > Math.Abs(avgSpread) * (1 + Times))
                {
                    PrintLine("当前价差为" + (IF1404.C.LAST - C.LAST));
                    // Wide spread: sells the higher-priced leg at its bid and buys the
                    // lower-priced leg at its ask, so the position gains as the gap narrows.
                    greaterThanAvg = true;
                    canOpen = false;
                    if (IF1404.C.LAST > C.LAST)
                    {
                        //卖空价差
                        buyIF1404 = false;
                        OpenSell(IF1404.BIDPRICE(1).LAST, 1, "IF1404");
                        OpenBuy(ASKPRICE(1).LAST);
                    }
                    else
                    {
                        buyIF1404 = true;
                        OpenBuy(IF1404.ASKPRICE(1).LAST, 1, "IF1404");
                        OpenSell(BIDPRICE(1).LAST);
                    }
                }
                //如果当前价差小于历史平均值，多价差
                if (Math.Abs(IF1404.C.LAST - C.LAST) < Math.Abs(avgSpread) * (1 - Times))
                {
                    PrintLine("当前价差为" + (IF1404.C.LAST - C.LAST));
                    // Narrow spread: buys the higher-priced leg and sells the lower-priced one, so
                    // the position gains as the gap widens.
                    greaterThanAvg = false;
                    canOpen = false;
                    if (IF1404.C.LAST > C.LAST)
                    {
                        //买入价差
                        buyIF1404 = true;
                        OpenBuy(IF1404.ASKPRICE(1).LAST, 1, "IF1404");
                        OpenSell(BIDPRICE(1).LAST);

                    }
                    else
                    {
                        buyIF1404 = false;
                        OpenSell(IF1404.BIDPRICE(1).LAST, 1, "IF1404");
                        OpenBuy(ASKPRICE(1).LAST);
                    }
                }
            }

            //当开仓成功，且价差符合平仓条件，进入平仓
            if (canClose)
            {
                //如果开仓时价差小于平均值
                if (!greaterThanAvg)
                {
                    //如果价差超过平均值的(1+Times)倍，平仓
                    if (Math.Abs(IF1404.C.LAST - C.LAST) > Math.Abs(avgSpread) * (1 + Times))
                    {
                        PrintLine("当前价差为" + (IF1404.C.LAST - C.LAST));
                        // Cleared before the orders are sent, so later ticks do not send the close
                        // again; canOpen stays false until OnTrade counts both closing fills.
                        canClose = false;
                        //买了价差
                        if (buyIF1404)
                        {
                            // Sell closes go below the bid and buy closes go above the ask by
                            // PriceTick ticks; with a bid of 2300, PriceTick 2 and a tick of 0.2,
                            // the sell is priced at 2299.6.
                            CloseSell(IF1404.BIDPRICE(1).LAST - PriceTick * INSTRUMENT.PriceTick, 1, "IF1404");
                            CloseBuy(ASKPRICE(1).LAST + PriceTick * INSTRUMENT.PriceTick);

                        }
                        else//卖出价差
                        {
                            CloseBuy(IF1404.ASKPRICE(1).LAST + PriceTick * INSTRUMENT.PriceTick, 1, "IF1404");
                            CloseSell(BIDPRICE(1).LAST - PriceTick * INSTRUMENT.PriceTick);
                        }
                    }
                }
                else //开仓时价差大于平均值
                {
                    // Exit for a wide entry: the absolute spread falls below (1 - Times) of the
                    // average, for example under 8 with |avgSpread| 10 and Times 0.2.
                    if (Math.Abs(IF1404.C.LAST - C.LAST) < Math.Abs(avgSpread) * (1 - Times))
                    {
                        PrintLine("当前价差为" + (IF1404.C.LAST - C.LAST));
                        canClose = false;
                        //买了价差
                        if (buyIF1404)
                        {
                            CloseSell(IF1404.BIDPRICE(1).LAST - PriceTick * INSTRUMENT.PriceTick, 1, "IF1404");
                            CloseBuy(ASKPRICE(1).LAST + PriceTick * INSTRUMENT.PriceTick);
                        }
                        else//卖出价差
                        {
                            CloseBuy(IF1404.ASKPRICE(1).LAST + PriceTick * INSTRUMENT.PriceTick, 1, "IF1404");
                            CloseSell(BIDPRICE(1).LAST - PriceTick * INSTRUMENT.PriceTick);
                        }
                    }
                }

            }
        }

        public override void OnTrade(Trade trade)
        {
            //如果是开仓
            if (trade.OffsetFlag == EnumOffsetFlagType.OPEN)
            {

                // Buy and sell fills both add one, and each OnTrade call counts separately, so any
                // two opening trades complete the phase.
                if (trade.Direction == EnumDirectionType.BUY) Count++;
                else if (trade.Direction == EnumDirectionType.SELL) Count++;
                //如果两笔开仓都已成交，进入平仓系列
                if (Count == 2)
                {
                    // Reset so that counting for the closing phase starts from zero.
                    canClose = true;
                    Count = 0;
                }
            }
            else
            {
                // Closing fills share the same counter that the opening branch reset to 0.
                if (trade.Direction == EnumDirectionType.BUY) Count++;
                else if (trade.Direction == EnumDirectionType.SELL) Count++;
                //如果两笔平仓都已成交，计数清零
                if (Count == 2)
                {
                    // Both legs closed: the next spread may be opened.
                    Count = 0;
                    canOpen = true;
                }
            }
        }
    }
}
