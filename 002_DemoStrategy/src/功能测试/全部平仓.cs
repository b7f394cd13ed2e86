/*
 * Opens one lot at the best ask on the first tick, and on the tenth tick closes every position
 * held for SYMBOL at the current best quotes. Longs are closed with sells at the best bid and
 * shorts with buys at the best ask. For SHFE instruments, today's and yesterday's lots go out as
 * separate close-today and close orders; on other exchanges, one close order covers both.
 */
using System.Collections.Generic;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 全部平仓 : EventStrategyBase
    {
        int clc = 0;

        public override void OnTick(TickData td)
        {
            clc++;
            if (clc == 1)
            {
                OpenBuy(ASKPRICE(1).LAST, 1, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
            }
            else if (clc == 10)
            {
                CloseAll(SYMBOL);
            }
        }

        /// <summary>
        /// 如果有上海的合约要分别按照平今和平昨报出
        /// </summary>
        /// <param name="symbol"></param>
        private void CloseAll(string symbol)
        {
            Instrument inst = GetInstrument(symbol);
            // Each entry in the list is closed according to its own direction.
            List<Position> pos = GetPositionList(symbol);
            for (int i = 0; i < pos.Count; i++)
            {
                Position item = pos[i];
                if (inst.ExchangeID == EnumExchange.SHFE)
                {
                    // Example: an SHFE long with 2 lots today and 3 from earlier days sends
                    // CloseSellToday for 2 and CloseSell for 3; on another exchange it sends one
                    // CloseSell for 5.
                    if (item.TodayPosition > 0)
                    {
                        if (item.PosiDirection == EnumPosiDirectionType.Buy)
                            CloseSellToday(BIDPRICE(1).LAST, item.TodayPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                        else
                            CloseBuyToday(ASKPRICE(1).LAST, item.TodayPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                    }
                    if (item.YdPosition > 0)
                    {
                        if (item.PosiDirection == EnumPosiDirectionType.Buy)
                            CloseSell(BIDPRICE(1).LAST, item.YdPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                        else
                            CloseBuy(ASKPRICE(1).LAST, item.YdPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                    }
                }
                else
                {
                    // Entries with no lots send nothing.
                    if (item.TodayPosition + item.YdPosition > 0)
                    {
                        if (item.PosiDirection == EnumPosiDirectionType.Buy)
                            CloseSell(BIDPRICE(1).LAST, item.TodayPosition + item.YdPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                        else
                            CloseBuy(ASKPRICE(1).LAST, item.TodayPosition + item.YdPosition, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                    }
                }
            }

        }
    }
}
