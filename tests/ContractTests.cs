/*
 * Runs demo strategies over synthetic markets covering formulas inside strategies, history and
 * cycles, other contracts, stocks, global values and tick files. It compares the printed lines
 * exactly or by regular expression. Price functions take the tick index counted across all days,
 * with n ticks per day. Some tests also open the Platform themselves and call strategy members
 * directly, such as Bind, OnStart, LoadHisData and the private GetPartClose through reflection, to
 * inspect state the log does not show. S63 reads a static global table and S62 changes the current
 * directory, restoring it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DevelopLibrary.DataClient;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Runtime;
using Xunit;
using static Tests.Printed;

namespace Tests
{
    /// <summary>Issue 6: other contracts, history, formulas inside strategies, stocks, tick files.</summary>
    public class ContractTests
    {
        static readonly string[] One = { "20140402" }, Two = { "20140401", "20140402" };

        /// <summary>
        /// Only the first class name gets the "DemoStrategy." prefix. When two classes run side by
        /// side, the second is written in full.
        /// </summary>
        static string Run(Market m, string cls, string symbol, params string[] options)
        {
            return m.Run("DemoStrategy." + cls, new[] { "--symbol", symbol }.Concat(options).ToArray());
        }
        /// <summary>
        /// Removes carriage returns and drops empty lines, so line indexes count only printed text.
        /// </summary>
        static string[] Lines(string o) { return o.Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); }
        /// <summary>
        /// The default step is 6 seconds between ticks: ten ticks run from 09:15:00 to 09:15:54.
        /// </summary>
        static Market If1404(int n, Func<int, double> price, int step = 6) { return new Market().Ticks("IF1404", One, n, price, step); }

        // ---- formulas and tick series inside strategies -------------------------------------------
        [Fact]
        public void O04_MacdDiffPrintedEachTick()
        {
            var o = Run(If1404(8, i => 2150), "测试MACD", "IF1404");
            // At a constant price both EMAs are equal, so the difference is 0 on each of the 8
            // ticks after the warning line.
            Assert.Equal("[message] DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试\n0\n0\n0\n0\n0\n0\n0\n0", o.Replace("\r", "").Trim());
        }

        [Fact]
        public void O07_AverageOfLastRawTicks()
        {
            // With AvgN=3 and prices 2150+i, the first two ticks are too short. Then the last
            // three prices average 2151, 2152 and 2153.
            var o = Run(If1404(5, i => 2150 + i), "求过去N个Tick平均价", "IF1404", "--cycle", "minute1", "--param", "AvgN=3");
            // The minute1 cycle does not change the result, because the average uses raw ticks.
            Assert.Equal("tick长度不够10\ntick长度不够10\n2151\n2152\n2153", o.Trim());
        }

        [Fact]
        public void S13_AverageOfLastTickPrices()
        {
            var o = Run(If1404(5, i => 2150 + i), "功能测试.求过去N个Tick平均价", "IF1404", "--param", "AvgN=3");
            // The same strategy in 功能测试 at the default cycle prints the same five lines.
            Assert.Equal(new[] { "tick长度不够10", "tick长度不够10", "2151", "2152", "2153" }, Lines(o));
        }

        [Fact]
        public void S43_TwoCrossCycleMacdsEachTick()
        {
            var o = Run(If1404(30, i => 2150 + i % 4), "功能测试.跨周期", "IF1404");
            // One timing line per tick, each with two MACD values in plain or exponent form.
            Assert.Equal(30, Lines(o).Count(l => Regex.IsMatch(l, @"^第一种跨周期耗时：[\d.]+毫秒，第二种跨周期耗时：[\d.]+毫秒。macd1:[-\d.E]+，macd2:[-\d.E]+$")));
        }

        [Fact]
        public void S67_KdjWavesBetweenCrosses()
        {
            // The sine swings ±10 with a period of about 19 ticks, giving several peaks and
            // troughs between KDJ crosses.
            var l = Lines(Run(If1404(150, i => 2150 + 10 * Math.Sin(i / 3.0)), "指标测试.KDJCross", "IF1404"));
            Assert.Equal("[chart] create IF1404 Main;KDJ(9,3,3)", l[0]);
            var labels = new[] { "K波峰", "J波峰", "H波峰", "r波峰", "K波谷", "J波谷", "H波谷", "r波谷" };
            var counts = new[] { 4, 4, 4, 5, 5, 4, 4, 4 };
            for (int i = 0; i < 8; i++)
                Assert.Matches("^" + labels[i] + @"序列：(-?[\d,]+\.\d{3}  ){" + counts[i] + "} $", l[l.Length - 8 + i]);
            // Early bars hold fewer than four waves, and at the end four troughs: what exists is printed.
            var o = Run(If1404(90, i => 2150 + 10 * Math.Sin(i / 3.0)), "指标测试.KDJCross", "IF1404");
            Assert.DoesNotContain("[error]", o);
            Assert.Matches(@"^K波谷序列：(-?[\d,]+\.\d{3}  ){4} $", Lines(o)[Lines(o).Length - 4]);
        }

        [Fact]
        public void S68_ClosesAboveBbibollOfDailyStock()
        {
            // 31 consecutive days starting 2014-03-01.
            var days = Enumerable.Range(0, 31).Select(d => new DateTime(2014, 3, 1).AddDays(d).ToString("yyyyMMdd")).ToArray();
            // Two ticks a day over 31 days give 62 ticks. Ticks below 60 fill days 0–29, and day
            // 30 is at 12.
            var m = new Market().Ticks("600000.SSE", days, 2, i => i < 60 ? 9.5 + i % 3 * 0.01 : 12, tick: 0.01);
            // Daily closes 9.51, 9.50, 9.52, ..., then 12: the 9.52 days and the last day close above the band.
            var want = string.Concat(Enumerable.Range(0, 31).Where(d => d % 3 == 2 || d == 30).Select(d => new DateTime(2014, 3, 1).AddDays(d).ToOADate() + "\r\n"));
            foreach (var cycle in new[] { "day1", "minute1" }) // the chart's own cycle does not matter
                Assert.Equal(want + Environment.NewLine, Run(m, "指标测试.测试BBBOLL", "600000.SSE", "--cycle", cycle));
        }

        [Fact]
        public void S69_MacdDiffOfATrend()
        {
            // Price rises 0.2 per tick over 300 ticks, one printed value per tick.
            var l = Lines(Run(If1404(300, i => 2150 + 0.2 * i), "指标测试.测试MACD", "IF1404"));
            Assert.Equal(300, l.Length);
            // An EMA of span n lags a trend by (n−1)/2 ticks. That gives (25−11)/2 = 7 ticks, and
            // 7 × 0.2 = 1.4.
            Assert.InRange(double.Parse(l[299]), 1.39, 1.41); // EMA12 - EMA26 of a slope s tends to 7 s
        }

        [Fact]
        public void S70_SeveralOutputsOfTheBuiltInMacdStartedLater()
        {
            // The price cycles through eleven different values.
            Func<int, double> p = i => 2150 + (i * 7) % 11;
            // The strategy starts only at 09:15:57, so its first printed values use the ten ticks
            // already replayed.
            var o = Run(If1404(20, p), "指标测试.返回多个数据", "IF1404", "--at", "09:15:57=start");
            // Both EMAs start at the first price and DEA starts at 0. The weights 2/13, 2/27 and
            // 2/10 are those of spans 12, 26 and 9.
            double s = p(0), g = s, dea = 0;
            for (int i = 1; i < 10; i++) { s += (p(i) - s) * 2 / 13; g += (p(i) - g) * 2 / 27; dea += (s - g - dea) * 2 / 10; }  // ticks 09:15:00 … 09:15:54
            // Reads the first number printed right after a label.
            Func<string, double> after = label => double.Parse(Regex.Match(o, Regex.Escape(label) + @"(\S+)").Groups[1].Value);
            Assert.StartsWith("[user] start", o);
            Assert.InRange(after("返回个数3ip[0]：DIFF") - (s - g), -1e-9, 1e-9);
            Assert.InRange(after("返回个数3ip[1]：DEA") - dea, -1e-9, 1e-9);
            Assert.InRange(after("返回个数3ip[DIFF]：DIFF") - (s - g), -1e-9, 1e-9);
        }

        [Fact]
        public void S57_IncrementalAverageRunsQuietly()
        {
            // Nothing may be printed.
            Assert.Equal("", Run(If1404(10, i => 2150 + i), "功能扩展.指标增量维护", "IF1404"));
        }

        // ---- history and cycles ---------------------------------------------------------------------
        [Fact]
        public void S08_DailyAndMinuteBarLists()
        {
            var days = new[] { "20150126", "20150127", "20150128", "20150129", "20150130", "20150202" };
            // Six trading days with ticks every 300 seconds. The lengths and bounds below are the
            // slices the strategy requests.
            var o = Run(new Market().Ticks("IF1502", days, 80, i => 3500 + i % 9, step: 300), "功能测试.获取K线序列", "IF1502");
            Has(o, "当前日线数据长度：6\n", "获取日线数据长度：4\n", "获取日线开始时间：" + new DateTime(2015, 1, 27), "获取日线结束时间：" + new DateTime(2015, 1, 30),
                "当前1分钟数据长度：401\n", "获取1分钟数据长度：194\n", "获取1分钟开始时间：" + new DateTime(2015, 1, 27, 14, 0, 0),
                "获取1分钟结束时间：" + new DateTime(2015, 1, 30, 10, 5, 0));
        }

        [Fact]
        public void S32_HistoryLoadedThenCrossCycleMa()
        {
            var l = Lines(Run(new Market().Ticks("IF1404", Two, 40, i => 2150 + i % 7, 30), "功能测试.引用历史数据", "IF1404"));
            // One bar before loading and 21 after. The last line shows 40 after the replay.
            Assert.Equal(new[] { "加载前数据的长度:1", "加载历史数据状态:Success", "加载后数据的长度:21", "21  5" }, l.Take(4));
            Assert.Equal("40  8", l.Last());
        }

        [Fact]
        public void S34_CycleSetInCodeToFiveMinutes()
        {
            var m = If1404(3, i => 2150);
            Assert.Equal("", Run(m, "功能测试.代码指定周期", "IF1404"));
            // Opening the platform on the market folder, with throwaway writer and reader, lets
            // the strategy bind outside the host. After OnStart the cycle is Minute5, even though
            // Bind was given a default cycle.
            Platform.Open(m.Dir, new StringWriter(), new StringReader(""));
            var s = new DemoStrategy.功能测试.代码指定周期();
            s.Bind("IF1404", new DataCycle());
            s.OnStart();
            Assert.Equal("Minute5", s.DataCycle.ToString());
        }

        [Fact]
        public void S44_LoadsHistoryAndSlicesTheWindow()
        {
            var days = new[] { "20140909", "20140910", "20140911", "20140912", "20140915", "20140916" };
            // Ten ticks a day, 30 minutes apart from 09:15 to 13:45, with price 2000 plus the
            // global tick index.
            var m = new Market().Ticks("IF1409", days, 10, i => 2000 + i, 1800);
            Has(Run(m, "功能测试.指定时间截数据", "IF1409"), "加载前长度：1\n", "加载后长度：51\n");
            Platform.Open(m.Dir, new StringWriter(), new StringReader(""));
            var s = new DemoStrategy.功能测试.指定时间截数据();
            s.Bind("IF1409", new DataCycle());
            s.LoadHisData();
            // GetPartClose is private, so it is called through reflection with a start and end
            // time.
            var slice = (DataArray)s.GetType().GetMethod("GetPartClose", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(s, new object[] { new DateTime(2014, 9, 10, 9, 30, 0), new DateTime(2014, 9, 15, 15, 15, 0) });
            // On 09-10 (ticks 10–19), 09:45 is tick 11, giving 2011. On 09-15 (ticks 40–49), 13:45
            // is tick 49, giving 2049.
            Assert.Equal(Enumerable.Range(2011, 39).Select(x => (double)x), slice.Data); // 09-10 09:45 ... 09-15 13:45
        }

        [Fact]
        public void S48_HistoryForChartAndIF1404Quietly()
        {
            var m = new Market().Ticks("IF1404", Two, 5, i => 2150).Ticks("IF1405", Two, 5, i => 2160);
            // The run must stay silent.
            Assert.Equal("", Run(m, "功能扩展.MatLab调用", "IF1405"));
        }

        // ---- other contracts ------------------------------------------------------------------------
        [Fact]
        public void S45_OtherContractFollowsTheReplay()
        {
            // IF1311 ticks start one second after IF1404's. So at 09:15:00 today there is no
            // IF1311 price, and NaN is printed.
            var m = If1404(4, i => 2150 + i).Ticks("IF1311", Two, 4, i => 2300 + i, 6, "09:15:01");
            var l = Lines(Run(m, "功能测试.取另一个合约的数据", "IF1404"));
            // Lines come in threes: the IF1404 line, then the other contract's two series. Index i
            // % 3 > 0 keeps the latter.
            Assert.Equal("IF1404,当前价格是2150,当前时间是:09:15:00.000", l[0]);
            // Both series of the other contract (same cycle, one minute) show its last price so far.
            Assert.Equal("NaN NaN 2304 2304 2305 2305 2306 2306", string.Join(" ", l.Where((x, i) => i % 3 > 0).Select(x => x.Substring(x.LastIndexOf('是') + 1))));
        }

        [Fact]
        public void S53_GapOfUnfilledOrderInTicks()
        {
            var o = Run(If1404(3, i => 2150), "功能扩展.撤单管理,DemoStrategy.功能测试.测试OnTick", "IF1404");
            // The gap in ticks is (2150 − 2169) / 0.2 = −95.
            Has(o, "合约最新价格2150\n未成交委托价格为  ：  2169   最新价格为   2150   差为   -95\n");
        }

        [Fact]
        public void S54_ChildStrategyPausedResumedStoppedRestartedRemoved()
        {
            var l = Lines(Run(If1404(65, i => 2150), "功能扩展.策略自定义", "IF1404"));
            // Restarts at 09:18:54 and 09:19:54 fall on ticks 39 and 49 with the 6-second step.
            Assert.Equal(new[] { "--->OnStart：09:15:00.000", "--->OnStart：09:18:54.000", "--->OnStart：09:19:54.000" }, l.Where(x => x.StartsWith("--->")));
            Assert.Equal(37, l.Count(x => x.StartsWith("OnTick：")));
        }

        [Fact]
        public void S26_MainContractByOpenInterest()
        {
            var m = If1404(3, i => 2150).Ticks("IF1405", Two, 3, i => 2160);
            // The main contract switches from IF1404 to IF1405 when IF1405 shows the larger open
            // interest.
            Has(Run(m, "功能测试.查主力合约", "IF1404"), "查询合约为IF1404,持仓量为1000\n主力合约调整为IF1404,持仓量为1000\n", "主力合约调整为IF1405,持仓量为1004\n");
        }

        [Fact]
        public void S42_TradingChannelQuotesOfOtherContracts()
        {
            // IF1410 and IF1412 ticks start 3 and 4 seconds after IF1404's, with prices rising by
            // 1.
            var m = If1404(5, i => 2150).Ticks("IF1410", One, 5, i => 2400 + i, 6, "09:15:03").Ticks("IF1412", One, 5, i => 2410 + i, 6, "09:15:04");
            var l = Lines(Run(m, "功能测试.获取交易实时行情", "IF1404"));
            // The first quotes arrive in order of their tick times.
            Assert.Equal(new[] { "IF1410:2400", "IF1412:2410", "IF1410:2401" }, l.Take(3));
            Assert.Equal(10, l.Length);
        }

        [Fact]
        public void S64_PushBeforeTheTick()
        {
            var l = Lines(Run(If1404(3, i => 2150), "功能扩展.快速获得开盘行情", "IF1404"));
            // For the same tick, the trading-channel push is printed before OnTick.
            Assert.Equal("IF1404：OnTradeMarketData:2150,行情时间：20140402 09:15:00.0,本地时间：20140402 09:15:00.000", l[0]);
            Assert.Equal("IF1404：OnTick:2150,行情时间：20140402 09:15:00.0,本地时间：20140402 09:15:00.000", l[1]);
            Assert.Equal(6, l.Length);
        }

        [Fact]
        public void S75_SpreadOpenedAndClosedAroundHistoricalAverage()
        {
            // Day one gives a spread of 2160 − 2150 = 10 as the historical average. On day two,
            // ticks 21–29 widen it to 15 and ticks 30 onward narrow it to 5.
            var m = new Market().Ticks("IF1404", Two, 20, i => i <= 20 ? 2160 : i < 30 ? 2165 : 2155).Ticks("IF1405", Two, 20, i => 2150);
            var o = Run(m, "策略范例.价差套利", "IF1405");
            Has(o, "历史价差平均值为:10\n", "当前价差为15\n", "当前价差为5\n", "[trade] #3 IF1404 Buy Close", "[trade] #4 IF1405 Sell Close", "[trade] #5 IF1404 Buy Open");
            // Opened inside the band short IF1404, closed outside it; then the next spread opens.
            m = new Market().Ticks("IF1404", Two, 20, i => i <= 20 ? 2140 : i < 30 ? 2145 : 2135).Ticks("IF1405", Two, 20, i => 2150);
            // The mirror case is a spread of −10, then −5, then −15.
            Has(Run(m, "策略范例.价差套利", "IF1405"), "[trade] #1 IF1404 Sell Open", "[trade] #3 IF1404 Buy Close", "[trade] #4 IF1405 Sell Close", "[trade] #5 IF1404 Buy Open");
        }

        // ---- stocks, globals, tick files ----------------------------------------------------------------
        [Fact]
        public void S77_StocksBoughtOnGapUpAndSoldBelowCost()
        {
            // 600000.SSE is held at cost 11 and trades at 10. 000001.SZSE gaps from 10 to 10.6 at
            // the first tick of the second day.
            var m = new Market().Ticks("600000.SSE", Two, 5, i => 10, tick: 0.01).Ticks("000001.SZSE", Two, 5, i => i < 5 ? 10 : 10.6, tick: 0.01)
                .File("positions.csv", "InstrumentID,PosiDirection,YdPosition,PositionCost\n600000.SSE,Buy,1000,11\n");
            var o = Run(m, "策略范例.全市场选股", "600000.SSE");
            Has(o, "0/4 000300.SSE\n1/4 600000.SSE\n2/4 601098.SSE\n3/4 000001.SZSE\n", "[order] #1 000001.SZSE Buy Open 9400@11 ", "[order] #2 600000.SSE Sell Close 1000@9.89 ", "[trade] #2 600000.SSE Sell Close 1000@9.99");
            Assert.Equal(1, Count(o, "Sell Close 1000@9.89"));  // sold once, not again on every later tick
            // At the upper limit with no ask the buy waits for an ask to size its volume.
            m = new Market().Ticks("600000.SSE", Two, 3, i => 10, tick: 0.01).File("FuturesHisData/TICK1/000001.SZSE.TICK1", "TradeDay,UpdateTime,CLOSE,ASKPRICE1,PRECLOSEPRICE,UPPERLIMITPRICE\n" +
                "20140401,09:15:00,10,10,10,11\n20140402,09:15:00,11,0,10,11\n20140402,09:15:06,11,11,10,11\n");
            Has(Run(m, "策略范例.全市场选股", "600000.SSE"), "[order] #1 000001.SZSE Buy Open 9000@11 ");
        }

        [Fact]
        public void S83_StockBuyCancelBuySell()
        {
            // 90 ticks at 10 let the script place, cancel, buy and sell in turn.
            var o = Run(new Market().Ticks("601098.SSE", One, 90, i => 10, tick: 0.01), "证券测试.StockTest", "601098.SSE");
            Assert.Matches(@"^现在开个成交不了的委托\n\[order\] #1 601098.SSE \w+ Open 200@9.01 \w+\n现在撤单\n\[cancel\] #1 已撤单\n现在买入\n" +
                @"\[order\] #2 .* 200@10.01 \w+\n\[trade\] #2 .*\n成交回报触发:Open\w+200手601098.SSE\n现在卖出\n\[order\] #3 .* Close 100@9.99 \w+\n" +
                @"\[trade\] #3 .*\n成交回报触发:Close\w+100手601098.SSE\n601098.SSE,Buy,0,_100\n$", o.Replace("\r", ""));
        }

        [Fact]
        public void S63_AveragesStoredPerTradingDay()
        {
            var o = Run(If1404(5, i => 2150), "功能扩展.事件与指标关联", "IF1404");
            Assert.Contains("[trade] #1 IF1404", o);
            // The global table is keyed by trading day. It holds two arrays of five values for the
            // day's five ticks.
            var v = (List<DataArray>)CustomLibrary.MyGlobalValue.GV["20140402"];
            Assert.Equal(new[] { 5, 5 }, v.Select(x => x.Length));
            // Started, stopped and restarted within the day, the strategy still leaves arrays of
            // five.
            Run(If1404(5, i => 2150), "功能扩展.事件与指标关联", "IF1404", "--at", "09:15:00=start", "--at", "09:15:06=stop", "--at", "09:15:12=start");
            Assert.Equal(new[] { 5, 5 }, ((List<DataArray>)CustomLibrary.MyGlobalValue.GV["20140402"]).Select(x => x.Length)); // stopped twice
        }

        [Fact]
        public void S62_DayTicksSavedAtStop()
        {
            // 510 ticks one second apart on one day.
            var m = new Market().Ticks("IF1406", One, 510, i => 2150 + i % 5, 1);
            string cwd = Environment.CurrentDirectory, o;
            Environment.CurrentDirectory = m.Dir;
            // The strategy writes its file to a relative-looking path, so the current directory is
            // the market folder during the run. It is restored afterwards.
            try { o = Run(m, "功能扩展.保存行情历史", "IF1406"); } finally { Environment.CurrentDirectory = cwd; }
            Assert.Equal("", o);
            // The file written is a tick file the loader reads back: replayed, it gives the same prices.
            var back = new Market();
            // The saved file is placed in a fresh market's tick folder. Replaying it must print
            // the same lines as the original data.
            File.Copy(Path.Combine(m.Dir, @"D:\Data\FuturesHisData\TICK1\IF1406.TICK1"), Path.Combine(back.Dir, "FuturesHisData", "TICK1", "IF1406.TICK1"));
            Assert.Equal(Run(m, "Tick时间戳", "IF1406"), Run(back, "Tick时间戳", "IF1406"));
        }

    }
}
