// Part of the platform SDK stand-in: the built-in indicators that the code names (趋势.MACD,
// 动量.KDJ, 通道.BBIBOLL, 基础.MA). Parameters are registered in formula-argument order.
using System;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;

namespace 内置微指标.趋势
{
    /// <summary>DIFF = EMA(C,SHORT) - EMA(C,LONG), DEA = EMA(DIFF,M), MACD = 2*(DIFF-DEA).</summary>
    public class MACD : IndicatorBase
    {
        public int LONG = 26, SHORT = 12, M = 9;

        public MACD()
        {
            AddParam("LONG", "26", "2", "200", "");
            AddParam("SHORT", "12", "2", "200", "");
            AddParam("M", "9", "2", "200", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray diff = EMA(C, SHORT) - EMA(C, LONG);
            DataArray dea = EMA(diff, M);
            DataArray macd = (diff - dea) * 2;
            diff.Name = "DIFF"; dea.Name = "DEA"; macd.Name = "MACD";
            macd.SetAttrs("COLORSTICK");
            return new IndicatorPackage(new[] { diff, dea, macd }, "");
        }

        public override string LongName { get { return "平滑异同平均"; } }
    }
}

namespace 内置微指标.动量
{
    /// <summary>
    /// RSV = (C - lowest L) / (highest H - lowest L) * 100 over N bars (50 when the range is 0);
    /// K = (RSV + (M1-1)*K') / M1 and D = (K + (M2-1)*D') / M2, both starting from 50; J = 3K - 2D.
    /// </summary>
    public class KDJ : IndicatorBase
    {
        public int N = 9, M1 = 3, M2 = 3;

        public KDJ()
        {
            AddParam("N", "9", "1", "100", "");
            AddParam("M1", "3", "1", "100", "");
            AddParam("M2", "3", "1", "100", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            double[] c = C.Data, h = H.Data, l = L.Data;
            int n = Math.Max(1, N);
            double m1 = Math.Max(1, M1), m2 = Math.Max(1, M2), pk = 50, pd = 50;
            double[] k = new double[c.Length], d = new double[c.Length], j = new double[c.Length];
            for (int i = 0; i < c.Length; i++)
            {
                double hi = double.MinValue, lo = double.MaxValue;
                for (int x = Math.Max(0, i - n + 1); x <= i; x++) { hi = Math.Max(hi, h[x]); lo = Math.Min(lo, l[x]); }
                double rsv = hi > lo ? (c[i] - lo) / (hi - lo) * 100 : 50;
                k[i] = pk = (rsv + (m1 - 1) * pk) / m1;
                d[i] = pd = (pk + (m2 - 1) * pd) / m2;
                j[i] = 3 * pk - 2 * pd;
            }
            return new IndicatorPackage(new[] { new DataArray(k) { Name = "K" }, new DataArray(d) { Name = "D" }, new DataArray(j) { Name = "J" } }, "");
        }

        public override string LongName { get { return "随机指标"; } }
    }
}

namespace 内置微指标.通道
{
    /// <summary>BBI = (MA3+MA6+MA12+MA24)/4 of C; UPR/DWN = BBI ± M*STD(BBI,N).</summary>
    public class BBIBOLL : IndicatorBase
    {
        public int N = 10;
        public double M = 3;

        public BBIBOLL()
        {
            AddParam("N", "10", "2", "100", "");
            AddParam("M", "3", "0", "10", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray bbi = (MA(C, 3) + MA(C, 6) + MA(C, 12) + MA(C, 24)) / 4;
            DataArray band = STD(bbi, N) * M;
            DataArray upr = bbi + band, dwn = bbi - band;
            bbi.Name = "BBIBOLL"; upr.Name = "UPR"; dwn.Name = "DWN";
            return new IndicatorPackage(new[] { bbi, upr, dwn }, "");
        }

        public override string LongName { get { return "多空布林线"; } }
    }
}

namespace 内置微指标.基础
{
    /// <summary>The N-bar simple mean of C.</summary>
    public class MA : IndicatorBase
    {
        public int N = 5;

        public MA() { AddParam("N", "5", "1", "1000", ""); }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray ma = IndicatorBase.MA(C, N);
            ma.Name = "MA";
            return new IndicatorPackage(new[] { ma }, "");
        }

        public override string LongName { get { return "移动平均"; } }
    }
}
