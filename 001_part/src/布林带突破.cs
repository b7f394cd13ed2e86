/*
 * Trades one lot on breakouts of bands placed one standard deviation either side of a 26-bar mean
 * of the close, and draws both bands. Two flags kept across Run calls allow one entry per
 * direction until the opposite signal. A long entry clears the buy flag and sets the sell flag,
 * and a short entry does the reverse.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    public class 布林带突破 : IndicatorBase
    {
        public double N = 0;
        bool bBuyFlag = true;
        bool bSellFlag = true;

        public 布林带突破()
        {
            this.AddParam("N", "26", "0", "100", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            // While both flags are set, existing holdings (yesterday's plus today's) clear the
            // matching flag, so an open position is not added to. Once any flag is cleared, this
            // check stops running.
            if (bBuyFlag == true && bSellFlag == true)
            {
                Position p = GetPosition(SYMBOL, EnumDirectionType.DirectionLong);
                if (p.YdPosition + p.TodayPosition > 0)
                {
                    bBuyFlag = false;
                }
                Position p2 = GetPosition(SYMBOL, EnumDirectionType.DirectionShort);
                if (p2.YdPosition + p2.TodayPosition > 0)
                {
                    bSellFlag = false;
                }
            }

            DataArray mb = MA(CLOSE, 26);
            DataArray md = STD(CLOSE, 26);
            DataArray up = mb + md;
            DataArray dn = mb - md;
            // Signals need TICKCOUNT above 0. The short test runs only when the long test fails.
            if (CLOSE.LAST > up.LAST && bBuyFlag == true && TICKCOUNT > 0)
                BPK();
            else
            {
                if (CLOSE.LAST < dn.LAST && bSellFlag == true && TICKCOUNT > 0)
                    SPK();
            }
            return new IndicatorPackage(new DataArray[] { up, dn }, "");
        }

        private void BPK()
        {
            bBuyFlag = false;
            bSellFlag = true;
            CloseFuturesPositions(SYMBOL, EnumDirectionType.DirectionShort, ASKPRICE(1).LAST, 1);
            OpenBuy(ASKPRICE(1).LAST, 1);
        }

        private void SPK()
        {
            bBuyFlag = true;
            bSellFlag = false;
            CloseFuturesPositions(SYMBOL, EnumDirectionType.DirectionLong, BIDPRICE(1).LAST, 1);
            OpenSell(BIDPRICE(1).LAST, 1);
        }

        public override string LongName
        {
            get
            {
                return "布林带突破";
            }
        }
        public override string Description
        {
            get
            {
                return "";
            }
        }


    }
}
