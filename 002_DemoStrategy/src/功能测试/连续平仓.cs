using System.Collections.Generic;
using System.Windows.Forms;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// Prints positions on start and stop, opens one long lot every 50 ticks, and after a fill
    /// sends two one-lot close-long orders on the next tick count divisible by 60.
    /// </summary>
    public class 连续平仓 : EventStrategyBase
    {
        int TickCount = 0;
        bool IsTraded = false;
        int requestID = 0;

        public override void OnStart()
        {
            TickCount = 0;
            requestID = 0;
            IsTraded = false;

            显示持仓();
        }
        public override void OnStop()
        {
            显示持仓();
        }
        public void 显示持仓()
        {
            List<Position> list = GetPositionList(SYMBOL);
            foreach (Position p in list)
                PrintLine(p.InstrumentID + "," + p.PosiDirection.ToString() + "," + p.YdPosition + "," + p.TodayPosition);
        }
        public override void OnTick(TickData td)
        {
            // The count is printed before it is incremented, so the first tick prints 0 while the
            // checks below already see 1.
            PrintLine(TickCount);
            TickCount++;

            if (TickCount % 50 == 0)
            {
                double askprice = ASKPRICE(1).LASTVALUE;
                PrintLine("现在开仓");
                OpenBuy(askprice, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
            }

            // Trace: an open is sent at tick 50 and its fill sets IsTraded, so closes go out at
            // 60. Any fill sets the flag, closes included. At tick 300 both checks pass and an
            // open and the closes are sent on the same tick.
            if (IsTraded && TickCount % 60 == 0)
            {
                IsTraded = false;
                double bidprice = BIDPRICE(1).LASTVALUE;
                PrintLine("现在平仓");
                CloseSell(bidprice, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                CloseSell(bidprice, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
            }
        }

        public override void OnTrade(Trade trade)
        {
            PrintLine("成交回报触发:" + trade.OffsetFlag + trade.Direction + trade.Volume + "手" + trade.InstrumentID);
            IsTraded = true;
        }
    }
}
