/*
 * Builds a throwaway data folder for each test and runs a plug-in through the host against it. The
 * constructor lays out the tick directory and copies the two tables from the test output folder.
 * Ticks and File add data and return the same Market, so calls chain. Run passes the folder as
 * --data and throws on a non-zero exit. Printed then checks the captured output for counts,
 * presence and order of text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>Writes a recorded market into a fresh folder: the stand-in's tables plus tick files.</summary>
    public class Market
    {
        /// <summary>
        /// A fresh GUID per instance gives each Market its own folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "market-" + Guid.NewGuid().ToString("N"));

        public Market()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "FuturesHisData", "TICK1"));
            foreach (var f in new[] { "instruments.csv", "account.csv" })
                System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(Dir, f));
        }

        /// <summary>
        /// Ticks of one contract: on each day, n ticks step seconds apart from start; price(i) gives the
        /// last price of tick i (counted over all days); bid/ask one tick around it.
        /// </summary>
        public Market Ticks(string symbol, string[] days, int n, Func<int, double> price, int step = 6, string start = "09:15:00", double tick = 0.2)
        {
            var sb = new StringBuilder("TradeDay,UpdateTime,UpdateMillisec,CLOSE,VOLUME,BIDPRICE1,ASKPRICE1,OPENINTEREST,PRECLOSEPRICE,UPPERLIMITPRICE,LOWERLIMITPRICE\n");
            int i = 0;
            // The first day's previous close is its own first price; later days use the prior
            // day's last tick.
            double pre = price(0);
            foreach (var day in days)
            {
                var t0 = TimeSpan.Parse(start);
                // i keeps counting across days, so with n=3 the second day's ticks are i=3..5.
                for (int k = 0; k < n; k++, i++)
                {
                    double p = price(i);
                    var t = t0.Add(TimeSpan.FromSeconds(k * step));
                    // Volume cycles through 1..7, open interest rises by one per tick, and the
                    // limits are 10% above and below the previous close.
                    sb.AppendLine(string.Join(",", day, t.ToString(@"hh\:mm\:ss"), "0", F(p), (1 + i % 7).ToString(), F(p - tick), F(p + tick),
                        (1000 + i).ToString(), F(pre), F(pre * 1.1), F(pre * 0.9)));
                }
                // After the inner loop i is one past the day's last tick, so price(i - 1) is that
                // tick's price, e.g. price(2) when n=3.
                pre = price(i - 1);
            }
            System.IO.File.WriteAllText(Path.Combine(Dir, "FuturesHisData", "TICK1", symbol + ".TICK1"), sb.ToString());
            return this;
        }

        public Market File(string name, string text) { System.IO.File.WriteAllText(Path.Combine(Dir, name), text); return this; }

        private static string F(double v) { return v.ToString("0.####", CultureInfo.InvariantCulture); }

        /// <summary>Runs a plug-in class through the host on this market and returns what it printed.</summary>
        public string Run(string cls, params string[] options) { return RunWith("", cls, options); }

        public string RunWith(string input, string cls, params string[] options)
        {
            // A class name with this prefix loads the indicator assembly; any other name loads the
            // strategy assembly.
            string plugin = cls.StartsWith("扩展微指标") ? "DemoIndicator" : "DemoStrategy";
            var args = new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plugin + ".dll"), cls, "--data", Dir };
            args.AddRange(options);
            var output = new StringWriter();
            int rc = Host.Program.Run(args.ToArray(), output, new StringReader(input));
            if (rc != 0) throw new Exception("host exit " + rc + ": " + output);
            return output.ToString();
        }
    }

    /// <summary>Checks on what a run printed.</summary>
    public static class Printed
    {
        /// <summary>
        /// Splitting yields one more piece than there are matches, e.g. "abab" split on "ab" gives
        /// 3 pieces, count 2.
        /// </summary>
        public static int Count(string text, string part) { return text.Split(new[] { part }, StringSplitOptions.None).Length - 1; }
        public static void Has(string text, params string[] parts) { foreach (var p in parts) Assert.True(text.Contains(p), "missing: " + p + "\n" + text); }
        public static void InOrder(string text, params string[] parts)
        {
            int at = 0;
            // Each search starts after the previous match, so the parts must appear in this order
            // without overlapping.
            foreach (var p in parts) { at = text.IndexOf(p, at, StringComparison.Ordinal); Assert.True(at >= 0, "missing in order: " + p + "\n" + text); at += p.Length; }
        }
    }
}
