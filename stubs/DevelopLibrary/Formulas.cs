// Part of the platform SDK stand-in: the formula functions of IndicatorBase. Every series result
// has the length of its input (index 0 the oldest); two inputs are aligned at their newest values.
// Conventions: n-bar windows (MA, SUM(x,n), STD, WMA, ATR) use the bars that exist during the
// first n-1 bars; a window holding NaN gives NaN; STD of fewer than 2 values is NaN.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevelopLibrary.DevelopAPI
{
    public partial class IndicatorBase
    {
        private static bool Bad(double v) { return double.IsNaN(v) || double.IsInfinity(v); }
        private static int Bars(double n) { return Math.Max(1, (int)n); }

        /// <summary>The sum (or mean) of the last n values at each bar; fewer during the first n-1 bars.</summary>
        private static double[] Rolling(double[] x, int n, bool mean)
        {
            var r = new double[x.Length];
            double sum = 0; int bad = 0;
            for (int i = 0; i < x.Length; i++)
            {
                if (Bad(x[i])) bad++; else sum += x[i];
                if (i >= n) { if (Bad(x[i - n])) bad--; else sum -= x[i - n]; }
                int k = Math.Min(i + 1, n);
                r[i] = bad > 0 ? double.NaN : mean ? sum / k : sum;
            }
            return r;
        }

        /// <summary>n-bar simple mean; the first n-1 bars take the mean of the bars so far.</summary>
        public static DataArray MA(DataArray x, double n) { return new DataArray(Rolling(x.Data, Bars(n), true)); }

        /// <summary>Exponential mean, alpha 2/(n+1), seeded with the first value (NaN before it).</summary>
        public static DataArray EMA(DataArray x, int n)
        {
            double a = 2.0 / (Bars(n) + 1), prev = double.NaN;
            var r = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                double v = x[i];
                if (Bad(v)) { r[i] = double.NaN; continue; }
                prev = double.IsNaN(prev) ? v : a * v + (1 - a) * prev;
                r[i] = prev;
            }
            return new DataArray(r);
        }

        /// <summary>n-bar weighted mean, weights 1 (oldest) to n (newest); fewer bars at the start.</summary>
        public static DataArray WMA(DataArray x, double n)
        {
            int m = Bars(n);
            var r = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                int k = Math.Min(i + 1, m);
                double s = 0, w = 0;
                for (int j = 0; j < k; j++) { s += (k - j) * x[i - j]; w += k - j; }
                r[i] = s / w;
            }
            return new DataArray(r);
        }

        /// <summary>n-bar sample standard deviation; fewer bars at the start, NaN with one value.</summary>
        public static DataArray STD(DataArray x, int n)
        {
            int m = Bars(n);
            var r = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                int k = Math.Min(i + 1, m);
                if (k < 2) { r[i] = double.NaN; continue; }
                double mean = 0, ss = 0;
                for (int j = 0; j < k; j++) mean += x[i - j];
                mean /= k;
                for (int j = 0; j < k; j++) ss += (x[i - j] - mean) * (x[i - j] - mean);
                r[i] = Math.Sqrt(ss / (k - 1));
            }
            return new DataArray(r);
        }

        /// <summary>Running total from the first bar; NaN values count as 0.</summary>
        public static DataArray SUM(DataArray x)
        {
            var r = new double[x.Length];
            double s = 0;
            for (int i = 0; i < x.Length; i++) { if (!double.IsNaN(x[i])) s += x[i]; r[i] = s; }
            return new DataArray(r);
        }

        /// <summary>n-bar sum (fewer bars at the start); n &lt;= 0 is the running total.</summary>
        public static DataArray SUM(DataArray x, int n) { return n <= 0 ? SUM(x) : new DataArray(Rolling(x.Data, n, false)); }

        /// <summary>x shifted n bars back; NaN before the first bar.</summary>
        public static DataArray REF(DataArray x, int n)
        {
            var r = new double[x.Length];
            for (int i = 0; i < x.Length; i++) r[i] = i - n >= 0 && i - n < x.Length ? x[i - n] : double.NaN;
            return new DataArray(r);
        }

        /// <summary>x shifted back by a per-bar offset (offsets aligned at the newest bar).</summary>
        public static DataArray REF(DataArray x, DataArray offsets)
        {
            var r = new double[x.Length];
            int d = x.Length - offsets.Length;
            for (int i = 0; i < x.Length; i++)
            {
                double off = i - d >= 0 && i - d < offsets.Length ? offsets[i - d] : double.NaN;
                int j = Bad(off) ? -1 : i - (int)off;
                r[i] = j >= 0 && j < x.Length ? x[j] : double.NaN;
            }
            return new DataArray(r);
        }

        /// <summary>1 on the bar where a crosses above b (a &gt; b now, a &lt;= b on the bar before), else 0.</summary>
        public static DataArray CROSS(DataArray a, DataArray b)
        {
            int n = Math.Min(a.Length, b.Length), da = a.Length - n, db = b.Length - n;
            var r = new double[n];
            for (int i = 1; i < n; i++)
                r[i] = a[da + i] > b[db + i] && a[da + i - 1] <= b[db + i - 1] ? 1 : 0;
            return new DataArray(r);
        }

        public static DataArray MAX(params DataArray[] xs) { return xs.Skip(1).Aggregate(new DataArray(xs[0]), (m, x) => DataArray.Zip(m, x, Math.Max)); }
        public static DataArray MIN(params DataArray[] xs) { return xs.Skip(1).Aggregate(new DataArray(xs[0]), (m, x) => DataArray.Zip(m, x, Math.Min)); }
        public static DataArray ABS(DataArray x) { return x.Map(Math.Abs); }

        /// <summary>The whole-series mean (NaN ignored) repeated on every bar, named "AVG".</summary>
        public static DataArray AVERAGE(DataArray x)
        {
            var ok = x.Data.Where(v => !Bad(v)).ToArray();
            return new DataArray(x.Length, ok.Length == 0 ? double.NaN : ok.Average()) { Name = "AVG" };
        }

        /// <summary>
        /// A stick from price2 to price1 on the bars where cond != 0: the result is price1 there and
        /// NaN elsewhere, with price2 (likewise masked) as its sub-series "O", the stick's other
        /// end, as the open of a candle body. Width and empty are drawing hints, kept as attributes.
        /// </summary>
        public static DataArray STICKLINE(DataArray cond, DataArray price1, DataArray price2, int width, int empty)
        {
            int n = Math.Min(cond.Length, Math.Min(price1.Length, price2.Length));
            int dc = cond.Length - n, d1 = price1.Length - n, d2 = price2.Length - n;
            double[] top = new double[n], other = new double[n];
            for (int i = 0; i < n; i++)
            {
                bool on = cond[dc + i] != 0 && !double.IsNaN(cond[dc + i]);
                top[i] = on ? price1[d1 + i] : double.NaN;
                other[i] = on ? price2[d2 + i] : double.NaN;
            }
            var r = new DataArray(top) { RenderType = FormulaRenderType.Stick };
            r["O"] = other;
            r.SetAttr("STICKWIDTH" + width);
            if (empty != 0) r.SetAttr("EMPTY");
            return r;
        }

        private static readonly Dictionary<string, object> globalValues = new Dictionary<string, object>();
        /// <summary>Stores a value under a key, platform-wide.</summary>
        public static void SetGlobalValue(string key, object value) { lock (globalValues) globalValues[key] = value; }

        /// <summary>Average true range over n bars of this object's H/L/C (simple mean, as MA).</summary>
        public DataArray ATR(double n)
        {
            double[] h = H.Data, l = L.Data, c = C.Data;
            var tr = new double[c.Length];
            for (int i = 0; i < c.Length; i++)
                tr[i] = i == 0 ? h[i] - l[i] : Math.Max(h[i] - l[i], Math.Max(Math.Abs(h[i] - c[i - 1]), Math.Abs(l[i] - c[i - 1])));
            return MA(new DataArray(tr), n);
        }

        /// <summary>srcData (dated srcDates) on this chart's dates: see the static form.</summary>
        public double[] AdjustDateTime(double[] srcDates, double[] srcData)
        {
            return AdjustDateTime(DataProvider["DATE"], srcDates, srcData);
        }

        /// <summary>
        /// As-of join: for each target date the last source value whose date is not later, NaN when
        /// there is none. Both date series ascend; the result has targetDates.Length values.
        /// </summary>
        public static double[] AdjustDateTime(double[] targetDates, double[] srcDates, double[] srcData)
        {
            var r = new double[targetDates.Length];
            int n = Math.Min(srcDates.Length, srcData.Length), j = -1;
            for (int i = 0; i < targetDates.Length; i++)
            {
                while (j + 1 < n && srcDates[j + 1] <= targetDates[i]) j++;
                r[i] = j >= 0 ? srcData[j] : double.NaN;
            }
            return r;
        }
    }
}
