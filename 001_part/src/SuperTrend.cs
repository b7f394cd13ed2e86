/*
 * Plots trailing stop bands around the bar midpoint. Bands sit MULTIPLIER times ATR either side of
 * (HIGH+LOW)/2. Each bar's trend comes from the close against the previous bar's bands. The band
 * on the trend's side is ratcheted so it never moves against the trend, and the opposite band is
 * reset on a flip. Up receives the lower band on up bars, and Dn receives the upper band on down
 * bars.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    public class SuperTrend : IndicatorBase
    {
        public double ATRPERIODS = 10;
        public double MULTIPLIER = 3;

        public SuperTrend()
        {
            this.AddParam("ATRPERIODS", "10", "2", "100", "");
            this.AddParam("MULTIPLIER", "3", "1", "20", "");
        } 

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
        
            DataArray price = (HIGH + LOW) / 2;
            DataArray atr = ATR(ATRPERIODS);
            // With price 100, ATR 2 and multiplier 3 the bands start at 106 and 94. The loop edits
            // them in place, so each bar's test sees the adjusted previous value.
            DataArray updown = price + MULTIPLIER * atr;
            DataArray downdown = price - MULTIPLIER * atr;
            // Every bar starts as trend 1, so bars before ATRPERIODS count as up. The previous
            // trend is therefore always 1 or -1, and the innermost else always matches one case.
            DataArray TrendArr = new DataArray(C.Length, 1);
            DataArray Up = new DataArray(C.Length, double.NaN);
            Up.SetAttrs("CIRCLEDOT");
            DataArray Dn = new DataArray(C.Length, double.NaN);
            Dn.SetAttrs("CIRCLEDOT");
            int isMark=0, isBull=0, isBear=0;
            for (int i = (int)ATRPERIODS; i < C.Length; i++)
            {
                isMark = isBull = isBear = 0;
                if (C[i] > updown[i - 1])
                {
                    TrendArr[i] = 1;
                    if (TrendArr[i - 1] == -1)
                        isMark = 1;
                }
                else
                {
                    if (C[i] < downdown[i - 1])
                    {
                        TrendArr[i] = -1;
                        if (TrendArr[i - 1] == 1)
                            isMark = 1;
                    }
                    else
                    {
                        if (TrendArr[i - 1] == 1)
                        {
                            TrendArr[i] = 1; isMark = 0;
                        }
                        else
                        {
                            if (TrendArr[i - 1] == -1)
                            {
                                TrendArr[i] = -1; isMark = 0;
                            }
                        }
                    }
                }

                // isBull marks a flip from up to down, and isBear a flip from down to up. Each
                // resets the band that the new trend will trail.
                if ((TrendArr[i] < 0) && (TrendArr[i - 1] > 0))
                {
                    isBull = 1;
                }
                else
                    isBull = 0;

                if ((TrendArr[i] > 0) && (TrendArr[i - 1] < 0))
                {
                    isBear = 1;
                }
                else
                    isBear = 0;

                // In an uptrend the lower band may only rise: 94 followed by a raw 93 stays 94. In
                // a downtrend the upper band may only fall.
                if (TrendArr[i] > 0 && downdown[i] < downdown[i - 1])
                    downdown[i] = downdown[i - 1];
                if (TrendArr[i] < 0 && updown[i] > updown[i - 1])
                    updown[i] = updown[i - 1];

                if (isBull == 1)
                    updown[i] = price[i] + MULTIPLIER * atr[i];
                if (isBear == 1)
                    downdown[i] = price[i] - MULTIPLIER * atr[i];

                if (TrendArr[i] == 1)
                {
                    Up[i] = downdown[i];
                    if (isMark == 1)
                    {
                        isMark = 0;
                    }
                }
                else
                    if (TrendArr[i] == -1)
                    {
                        Dn[i] = updown[i];
                        if (isMark == 1)
                        {
                            isMark = 0;
                        }
                    }
            }

            return new IndicatorPackage(new DataArray[] { Up, Dn }, "");
        }

        public override string LongName
        {
            get
            {
                return "Super趋势指标";
            }
        }
        public override string Description
        {
            get
            {
                return "感谢网友（示例网友，QQ号：10000000）于2013年07月31日提供。";
            }
        }

    }
}
