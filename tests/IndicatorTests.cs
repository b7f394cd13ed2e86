/*
 * Runs each indicator class through the host on made-up tick markets and checks the report text it
 * prints. Market.Ticks takes a symbol, the days, ticks per day, a price function of the running
 * tick index and the seconds between ticks. Run starts the named class with command-line style
 * options and returns the printed report. Out pulls the trailing printed values of one output or
 * sub-series from that report, so each assertion compares a few numbers that can be worked out by
 * hand from the price function.
 */
using System;
using System.Globalization;
using System.Linq;
using DevelopLibrary.DevelopAPI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// I01-I17: the indicators of 001_part run through the host on made-up markets (the live day is
    /// the second, and the chart holds the first as history; i counts ticks over both days), and the
    /// bar, formula and alignment rules they use.
    /// </summary>
    public class IndicatorTests
    {
        /// <summary>
        /// With 30 ticks a day the live day's ticks run i = 30..59, so its minute bar m closes at i
        /// = 32 + 3m; the expected values below are traced from that.
        /// </summary>
        static readonly string[] Days = { "20140402", "20140403" };
        const double NaN = double.NaN;

        /// <summary>Chart IF1404 and the contracts the defaults name; 3 ticks a minute, 10 bars a day.</summary>
        static Market Contracts()
        {
            // Each contract moves by a fixed amount per tick: IF1404 +1, IF1302 and IF1401 +2,
            // IF1508 −1. With three ticks to a bar, any spread between two of them changes by a
            // fixed step per bar.
            return new Market().Ticks("IF1404", Days, 30, i => 2150 + i, 20).Ticks("IF1302", Days, 30, i => 2500 + 2 * i, 20)
                .Ticks("IF1401", Days, 30, i => 2300 + 2 * i, 20).Ticks("IF1508", Days, 30, i => 3800 - i, 20);
        }

        /// <summary>
        /// Single-contract market on IF1404 with n ticks a day and the default tick spacing; extra
        /// options such as --cycle or --param go after the symbol.
        /// </summary>
        static string Tick(string cls, int n, Func<int, double> price, params string[] opts)
        {
            return new Market().Ticks("IF1404", Days, n, price).Run(cls, new[] { "--symbol", "IF1404" }.Concat(opts).ToArray());
        }

        /// <summary>The printed last values of output k, or of its sub-series sub.</summary>
        static double[] Out(string text, int k, string sub = null)
        {
            // Splitting on '\n' and trimming '\r' lets the search work whatever line ending the
            // report uses.
            var lines = text.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            // The trailing space keeps "output 1" from also matching output 10 and up.
            int at = lines.FindIndex(l => l.StartsWith("output " + k + " "));
            // The sub-series line is searched from the output's own line onward, so the O/H/L of a
            // later output are never taken from an earlier one. An absent line makes FindIndex
            // give −1, and the lookup then throws, which fails the test.
            if (sub != null) at = lines.FindIndex(at, l => l.StartsWith("  " + sub + " last:"));
            string s = lines[at];
            // The invariant culture also parses the printed NaN. Assert.Equal counts NaN as equal
            // to NaN, so expected arrays may hold NaN where a series draws nothing.
            return s.Substring(s.IndexOf("last: ") + 6).Split(' ').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void I02_HeikenAshiHighTakesTheCandleOpen()
        {
            // Ten one-tick bars a day. The price rises as 2150 + i until the very last tick (i =
            // 19), which drops to 2100.
            string o = Tick("扩展微指标.Heiken_Ashi", 10, i => i < 19 ? 2150 + i : 2100, "--cycle", "tick1");
            Assert.Contains("output 0 '' length 20 Candle", o);
            // A one-tick bar has O = H = L = C, so the Heiken-Ashi close is the tick price itself:
            // 2168, then 2100.
            Assert.Equal(new[] { 2168, 2100.0 }, Out(o, 0).Skip(3));
            Assert.Equal(new[] { 2167, 2168.0 }, Out(o, 0, "O").Skip(3));
            // On the last bar the smoothed open of 2168 lies above the raw price of 2100, so the
            // high comes from the open rather than from the tick.
            Assert.Equal(new[] { 2168, 2168.0 }, Out(o, 0, "H").Skip(3));
            Assert.Equal(2100, Out(o, 0, "L").Last());
        }

        [Fact]
        public void I03_KlineOverlaysIF1302Candles()
        {
            // Live bar 9 holds i = 57..59, so IF1302 (2500 + 2i) gives open 2614, high and close
            // 2618, and low 2614. The bar before it closes at i = 56, which is 2612.
            string o = Contracts().Run("扩展微指标.KLINE", "--symbol", "IF1404", "--cycle", "minute1");
            Assert.Contains("'叠加另一品种K线'", o);
            Assert.Contains("output 0 '' length 20 Candle", o);
            Assert.Equal(new[] { 2612, 2618.0 }, Out(o, 0).Skip(3));
            Assert.Equal(2614, Out(o, 0, "O").Last());
            Assert.Equal(2618, Out(o, 0, "H").Last());
            Assert.Equal(2614, Out(o, 0, "L").Last());
        }

        [Fact]
        public void I04_BaseDataIsIF1302CloseOnChartBars()
        {
            string o = Contracts().Run("扩展微指标.BaseData", "--symbol", "IF1404", "--cycle", "minute1");
            // Bar closes at i = 47, 50, …, 59 give 2594 … 2618 in steps of 6.
            Assert.Contains("output 0 '' length 20 last: 2594 2600 2606 2612 2618", o);
            o = Contracts().Run("扩展微指标.BaseData", "--symbol", "IF1404", "--cycle", "minute1", "--param", "DATANAME=ASKPRICE1");
            // The ask here sits 0.2 above the last price, so ASKPRICE1 ends at 2618.2.
            Assert.Equal(2618.2, Out(o, 0).Last());
        }

        [Fact]
        public void I05_MACDIncrementMatchesFullEmaOfHistoryAndLiveBars()
        {
            Func<int, double> p = i => 2150 + (i * 7) % 11;  // the three ticks of each bar differ
            string o = new Market().Ticks("IF1404", Days, 30, p, 20).Run("扩展微指标.MACDIncrement", "--symbol", "IF1404", "--cycle", "minute1");
            Assert.Contains("MACDIncrement耗时:", o);
            Assert.DoesNotContain("[error]", o);
            // DIF and MACD are recomputed here. Both EMAs start at the first bar's close p(2) and
            // then take each bar's close p(2 + 3b) with factors 2/13 and 2/27. DEA starts at the
            // first DIF and smooths with 2/10.
            double s = p(2), l = s, dea = 0;
            for (int b = 0; b < 20; b++)  // the history day's 10 bars, then the live day's
            {
                double c = p(2 + 3 * b);
                s += (c - s) * 2 / 13; l += (c - l) * 2 / 27;
                dea = b == 0 ? s - l : dea + (s - l - dea) * 2 / 10;
            }
            // DIF is output 0, and the MACD bar, 2 × (DIF − DEA), is output 2. The tolerance
            // absorbs rounding in the printed values.
            Assert.InRange(Out(o, 0).Last() - (s - l), -1e-4, 1e-4);
            Assert.InRange(Out(o, 2).Last() - 2 * (s - l - dea), -1e-4, 1e-4);
            Assert.Contains("output 2 'MACD' length 20 COLORSTICK", o);
            // No history day: the first bar is refreshed while it is the only one stored.
            o = new Market().Ticks("IF1404", new[] { "20140403" }, 12, p, 20).Run("扩展微指标.MACDIncrement", "--symbol", "IF1404", "--cycle", "minute1");
            Assert.DoesNotContain("[error]", o);
            // These are the last three of the four live bars' values.
            Assert.Equal(new[] { -0.0798, -0.2211, -0.4091 }, Out(o, 0).Skip(1));
        }

        [Fact]
        public void I06_MovingMiniMaxStartsAfterNPlus2MBars()
        {
            // Seven ticks a day give 14 bars. i * i % 13 reads as (i * i) % 13, a jagged price
            // between 2000 and 2012.
            string o = Tick("扩展微指标.MovingMiniMax", 7, i => 2000 + i * i % 13, "--param", "M=2", "--param", "N=5");
            Assert.Contains("'量子理论指标'", o);
            // The five printed values are bars 9..13. The first of them, bar N + 2M = 9, still
            // shows 0.
            Assert.Contains("output 0 'MovingMiniMax' length 14 COLORSTICK last: 0 617.6048 378.858 -378.5607 -358.9228", o);
        }

        [Fact]
        public void I07_RenkoDrawsUpAndDownBricks()
        {
            // A day holds exactly five ticks, so both days replay the same sequence: up to 1011,
            // up to 1022.2, back to 1000, down to 990.
            var prices = new[] { 1000, 1011, 1022.2, 1000, 990 };
            string o = Tick("扩展微指标.RENKO", 5, i => prices[i % 5], "--param", "N=1");
            // Output 0 holds one brick direction and output 1 the other. NaN marks bars where that
            // series drew no brick.
            Assert.Equal(new[] { NaN, NaN, 1020.1, 1020.1, NaN }, Out(o, 0));
            Assert.Equal(new[] { NaN, NaN, 1010, 1010, NaN }, Out(o, 0, "O"));
            Assert.Equal(new[] { 1010, 1010, NaN, NaN, 1010.0 }, Out(o, 1));
            Assert.Equal(1000, Out(o, 1, "O").Last());
            Assert.Contains("COLORRED,BRUSH#FF0000", o);
            Assert.Contains("COLORGREEN,BRUSH#00FF00", o);
        }

        [Fact]
        public void I08_SameLengthIsCloseOfFiveTickBars()
        {
            // Five-tick bars restart each day. Day one (i = 0..11) closes at 2004, 2009 and 2011,
            // and the live day (i = 12..23) at 2016, 2021 and 2023: six bars, the last five
            // printed.
            string o = Tick("扩展微指标.SameLength", 12, i => 2000 + i, "--cycle", "minute1");
            Assert.Contains("output 0 'CLOSE' length 6 last: 2009 2011 2016 2021 2023", o);
        }

        [Fact]
        public void I09_SuperTrendTurnsDownOnACrash()
        {
            // Eight ticks a day rising 10 a tick. Only the last tick (i = 15) breaks the trend,
            // falling from 2140 to 2040.
            string o = Tick("扩展微指标.SuperTrend", 8, i => i < 15 ? 2000 + 10 * i : 2040, "--param", "ATRPERIODS=2", "--param", "MULTIPLIER=1");
            Assert.Contains("'Super趋势指标' 感谢网友（示例网友，QQ号：10000000）于2013年07月31日提供。", o);
            // The first line holds until the last bar, where it turns NaN and output 1 takes over
            // at 2095.
            Assert.Equal(new[] { 2120, 2130, NaN }, Out(o, 0).Skip(2));
            Assert.Equal(new[] { NaN, NaN, 2095.0 }, Out(o, 1).Skip(2));
            Assert.Contains("CIRCLEDOT", o);
        }

        [Fact]
        public void I10_WmaWeightsNewestMost()
        {
            // i % 4 * 3 reads as (i % 4) * 3, so the last three ticks (i = 13, 14, 15) are 2003,
            // 2006 and 2009.
            string o = Tick("扩展微指标.WMA", 8, i => 2000 + i % 4 * 3, "--param", "N=3");
            // Weights 1, 2, 3 give (2003 + 2·2006 + 3·2009) / 6 = 12042 / 6 = 2007, where a plain
            // mean would give 2006.
            Assert.Equal(2007, Out(o, 0).Last(), 6);
        }

        [Fact]
        public void I11_BhslSpreadIsForwardAskLessChartBid()
        {
            string o = Contracts().Run("扩展微指标.套利.BHSL_SPREAD", "--symbol", "IF1404", "--cycle", "minute1");
            Assert.Contains("'反向套利价差指标'", o);
            // At the bar closing at i = 47, IF1401's ask of 2394.2 less IF1404's bid of 2196.8 is
            // 197.4. The slopes differ by 3 per bar.
            Assert.Contains("output 0 'BHSL_SPREAD' length 20 last: 197.4 200.4 203.4 206.4 209.4", o);
            Assert.Equal(180.9, Out(o, 1).Last(), 6);
        }

        [Fact]
        public void I12_ShblSpreadIsForwardBidLessChartAsk()
        {
            string o = Contracts().Run("扩展微指标.套利.SHBL_SPREAD", "--symbol", "IF1404", "--cycle", "minute1");
            // At i = 47, IF1302's bid of 2593.8 less IF1404's ask of 2197.2 is 396.6, rising 3 per
            // bar.
            Assert.Contains("output 0 'SHBL_SPREAD' length 20 last: 396.6 399.6 402.6 405.6 408.6", o);
            Assert.Equal(380.1, Out(o, 1).Last(), 6);
        }

        [Fact]
        public void I13_SpreadLoadsHistoryAndPrintsItsTime()
        {
            string o = Contracts().Run("扩展微指标.套利.SPREAD", "--symbol", "IF1404", "--cycle", "minute1");
            // IF1404 less IF1302: 2197 − 2594 = −397 at i = 47, falling 3 per bar.
            Assert.Contains("output 0 '' length 20 last: -397 -400 -403 -406 -409", o);
            // The timing line is printed once per live tick, 30 times in all.
            Assert.Equal(30, o.Split('\n').Count(l => l.StartsWith("全量写法耗时:") && l.Contains("毫秒")));
        }

        [Fact]
        public void I14_SpreadInclementAppendsLiveBars()
        {
            string o = Contracts().Run("扩展微指标.套利.SPREADInclement", "--symbol", "IF1404", "--cycle", "minute1");
            // IF1404 less IF1508: 2197 − 3753 = −1556 at i = 47. One contract rises and the other
            // falls 3 per bar, so the gap narrows by 6.
            Assert.Contains("output 0 '' length 20 last: -1556 -1550 -1544 -1538 -1532", o);
        }

        [Fact]
        public void I15_SameNameFlagsTheChartContract()
        {
            // Eight ticks a day give 16 bars. The flag is 0 with the default parameter and 1 once
            // INSTRUMENTID names the chart's own contract.
            Assert.Contains("length 16 last: 0 0 0 0 0", Tick("扩展微指标.套利.SAMENAME", 8, i => 2000));
            Assert.Contains("length 16 last: 1 1 1 1 1", Tick("扩展微指标.套利.SAMENAME", 8, i => 2000, "--param", "INSTRUMENTID=IF1404"));
        }

        [Fact]
        public void I17_KaufmanLineAfterTheFirstNBars()
        {
            string o = Tick("扩展微指标.卡夫曼自适应均线", 30, i => 2000 + i * i % 13);
            Assert.Contains("output 0 '' length 48 last: ", o);
            Assert.Equal(new[] { 2004.7991, 2005.8759, 2006.5233 }, Out(o, 0).Skip(2));
            // Six flat ticks a day leave a single printed bar, whose value is 0.
            Assert.Contains("length 1 last: 0", Tick("扩展微指标.卡夫曼自适应均线", 6, i => 2000));
            o = Tick("扩展微指标.卡夫曼自适应均线", 30, i => 2000 + i * i % 13, "--param", "N=5");  // N sets the lookbacks
            Assert.Equal(new[] { 2005.3468, 2007.1271, 2008.029 }, Out(o, 0).Skip(2));
        }

        [Fact]
        public void I01_I16_LinesAreMovingAveragesAndBand()
        {
            string o = Tick("扩展微指标.CrossTrade", 30, i => 2000 + i, "--param", "N1=2", "--param", "N2=4");
            // The lines are the means of the last two and the last four prices: (2058 + 2059) / 2
            // and (2056 + … + 2059) / 4.
            Assert.Equal(2058.5, Out(o, 0).Last());
            Assert.Equal(2057.5, Out(o, 1).Last());
            o = Tick("扩展微指标.布林带突破", 30, i => 2000 + i);
            // Twenty-six consecutive prices ending at 2059 have mean 2046.5 and sample variance
            // 26·27/12 = 58.5, so the band lies one sample standard deviation either side.
            Assert.Equal(2046.5 + Math.Sqrt(58.5), Out(o, 0).Last(), 4);
            Assert.Equal(2046.5 - Math.Sqrt(58.5), Out(o, 1).Last(), 4);
        }

        [Fact]
        public void Bars_EachCycleGroupsTheLiveTicks()
        {
            // 100 ticks a day, 7 seconds apart (700 s a day). The price 2000 + i % 10 makes every
            // bar's range easy to read.
            var m = new Market().Ticks("IF1404", Days, 100, i => 2000 + i % 10, 7);
            // INSTRUMENTID=IF1404 makes KLINE overlay the chart's own contract, so its candles are
            // the chart bars of each cycle.
            Func<string, string> run = c => m.Run("扩展微指标.KLINE", "--symbol", "IF1404", "--cycle", c, "--param", "INSTRUMENTID=IF1404");
            string o = run("minute5");
            // 700 seconds span three five-minute bars a day, six over both days.
            Assert.Contains("length 6 Candle", o);
            Assert.Equal(new[] { 2009.0, 2006, 2009, 2000 }, new[] { Out(o, 0).Last(), Out(o, 0, "O").Last(), Out(o, 0, "H").Last(), Out(o, 0, "L").Last() });
            // Twenty-four thirty-second bars a day, 48 in all.
            Assert.Contains("length 48 Candle", run("second30"));
            o = run("bark7");
            // Seven-tick bars restart each day, giving 15 a day. The live day's last bar holds
            // only i = 198 and 199, so it opens at 2008 and closes at 2009. The earlier closes
            // 2006, 2003, 2000 and 2007 are i = 176, 183, 190 and 197.
            Assert.Contains("length 30 Candle last: 2006 2003 2000 2007 2009", o);
            Assert.Equal(2008, Out(o, 0, "O").Last());
            o = run("day1");
            // One bar per day, each closing where i % 10 = 9. The first bar spans the whole
            // 2000..2009 cycle.
            Assert.Contains("length 2 Candle last: 2009 2009", o);
            Assert.Equal(new[] { 2000, 2009, 2000.0 }, new[] { Out(o, 0, "O")[0], Out(o, 0, "H")[0], Out(o, 0, "L")[0] });
        }
    }
}
