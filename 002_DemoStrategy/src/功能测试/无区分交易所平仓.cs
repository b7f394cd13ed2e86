/*
 * From the tenth tick on, closes one long lot three different ways when a long position from
 * yesterday exists, or opens four long lots otherwise; every opening fill sends the same three
 * closes.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 无区分交易所平仓 : EventStrategyBase
    {
        int clc = 0;
        public override void OnTick(TickData td)
        {
            clc++;
            if (clc >= 10)
            {
                Position position = GetPosition(SYMBOL,EnumDirectionType.Buy);
                if (position.YdPosition > 0)
                {
                    CloseSellToday(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                    CloseSell(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                    // According to its inline note, CloseFuturesPositions takes the symbol and
                    // side and does not split today and yesterday lots, unlike CloseSellToday and
                    // CloseSell.
                    CloseFuturesPositions(SYMBOL, EnumDirectionType.Buy, BIDPRICE(1).LAST, 1, 0, EnumOrderType.Market, EnumHedgeFlag.Speculation);//不分平今昨
                }
                else
                {
                    OpenBuy(ASKPRICE(1).LAST, 4, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                }

                // The counter is pushed down to -1000000000, so about a billion more ticks must
                // arrive before this block can run again.
                clc = -1000000000;
            }
        }
        public override void OnTrade(Trade trade)
        {
            if (trade.OffsetFlag == EnumOffsetFlagType.Open)
            {
                CloseSell(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                CloseSellToday(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                // The side passed here is taken from the fill's direction, not fixed to Buy.
                CloseFuturesPositions(SYMBOL, trade.Direction, BIDPRICE(1).LAST, 1, 0, EnumOrderType.Market, EnumHedgeFlag.Speculation);//不分平今昨
            }
        }
    }
}
