/*
 * Drives demo strategies through the host on flat or wavy IF1404 quotes and checks the printed
 * order, trade and cancel lines, or the strategy's fields afterwards. Market.File can seed
 * positions.csv and trades.csv before the run. Run adds the chart symbol and any options, and
 * several classes joined by commas run side by side. Field reads a field of the first strategy of
 * the host's latest run by reflection, so it sees the run just finished only when called right
 * after Run.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;
using Xunit;
using static Tests.Printed;

namespace Tests
{
    /// <summary>Order, fill, position and cancel jobs (S33 … S80) run through the host.</summary>
    public class OrderFlowTests
    {
        static readonly string[] Days = { "20140402", "20140403" };
        /// <summary>
        /// Header for trades.csv. Each row gives time, contract, direction, offset, price and
        /// volume.
        /// </summary>
        const string Hand = "time,InstrumentID,Direction,OffsetFlag,Price,Volume\n";
        /// <summary>
        /// Taken from the enum's names, so the expected text follows whatever ToString prints.
        /// </summary>
        static readonly string Long = EnumDirectionType.Buy.ToString(), Short = EnumDirectionType.Sell.ToString();  // as the code prints them

        /// <summary>
        /// Constant 2150 quotes. Orders show the ask at 2150.2 and the bid at 2149.8, 0.2 either
        /// side.
        /// </summary>
        static Market Flat(int n) { return new Market().Ticks("IF1404", Days, n, i => 2150); }
        /// <summary>
        /// A sine of amplitude 20 around 2150, one cycle about every 251 ticks (2π·40). Scaling by
        /// 5, rounding and dividing back snaps prices to 0.2; for example, i = 63 gives sin ≈ 1.0
        /// and a price of 2170.
        /// </summary>
        static Market Wave(int n) { return new Market().Ticks("IF1404", Days, n, i => Math.Round((2150 + 20 * Math.Sin(i / 40.0)) * 5) / 5); }
        static string Run(Market m, string cls, params string[] more) { return m.Run(cls, new[] { "--symbol", "IF1404" }.Concat(more).ToArray()); }

        /// <summary>A field of the (first) strategy the host ran last.</summary>
        static object Field(string name)
        {
            // strategies is a private instance field of Platform, read off Platform.Current. A
            // wrong name makes GetField return null, and the call then throws.
            var list = (IList)typeof(Platform).GetField("strategies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Platform.Current);
            return list[0].GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(list[0]);
        }

        [Fact]
        public void S33_StartShowsTradesAlreadyOnRecord()
        {
            // The third trade falls after the first tick, so only the two earlier ones are on
            // record when the strategy starts.
            var m = Flat(5).File("trades.csv", Hand + "2014-04-03 09:00:00,IF1404,Buy,Open,2150,2\n2014-04-03 09:10:00,IF1404,Sell,Close,2155,1\n2014-04-03 09:15:12,IF1404,Buy,Open,2150,1\n");
            var lines = Run(m, "DemoStrategy.功能测试.获得成交记录").Split('\n').Where(l => l.StartsWith("成交时间")).ToArray();
            Assert.Equal(new[] { "成交时间09:00:00", "成交时间09:10:00" }, lines);
        }

        [Fact]
        public void S35_OnTradeThenOnPositionSeeTheNewLong()
        {
            var o = Run(Flat(12), "DemoStrategy.功能测试.持仓更新事件");
            // The buy is priced at the 2150.2 ask, so it fills on the flat market.
            Assert.Contains("[order] #1 IF1404 Buy Open 1@2150.2 Limit", o);
            int trade = o.IndexOf("OnTrade:1"), position = o.IndexOf("OnPosition:1");
            // Requiring trade > 0 rules out a missing line (−1). OnPosition must come after
            // OnTrade.
            Assert.True(trade > 0 && position > trade, o);
        }

        [Fact]
        public void S36_DetailsShowTheirCloseAmountEveryTick()
        {
            var m = Flat(4).File("trades.csv", Hand + "2014-04-03 09:00:00,IF1404,Buy,Open,2150,2\n2014-04-03 09:10:00,IF1404,Sell,Close,2155,1\n");
            Assert.Equal(4, Count(Run(m, "DemoStrategy.功能测试.查询持仓明细"), "646500"));  // 1 lot × 2155 × 300
        }

        [Fact]
        public void S37_UnfilledOrdersListedEveryTick()
        {
            var o = Run(Flat(25), "DemoStrategy.功能测试.获取未成交委托");
            // The separator is printed once per tick.
            Assert.Equal(25, Count(o, "------------------------------------------"));
            Assert.Equal(16, Count(o, "1：" + Long));   // ticks 10..25
            Assert.Equal(6, Count(o, "2：" + Long));    // ticks 20..25
        }

        [Fact]
        public void S41_FillMatchedToItsOrderByOrderSysID()
        {
            var o = Run(Flat(70), "DemoStrategy.功能测试.成交后与委托对应");
            Assert.Contains("IF1404现在开仓,RequestID:1", o);
            // Order and trade carry the same reference and exchange order id; that shared id is
            // what ties the fill back to its order.
            Assert.Contains("Order的OrderRef：1,Trade的OrderRef:1,Order的OrderSysID：1,Trade的OrderSysID:1,Trade的ExchangeID:CFFEX", o);
            Assert.Contains("IF1404,Buy,0,1", o);
        }

        [Fact]
        public void S46_S47_SideBySideEachOpenAndClose()
        {
            var o = Run(Flat(25), "DemoStrategy.功能测试.测试同时开平1,DemoStrategy.功能测试.测试同时开平2");
            // Each class opens at the ask and closes at the bid with market orders, so each line
            // appears twice.
            Assert.Equal(2, Count(o, " Open 1@2150.2 Market"));
            Assert.Equal(2, Count(o, " Close 1@2149.8 Market"));
            Assert.Equal(4, Count(o, "[trade]"));
            // Only host lines, which start with '[', appear; the strategies print nothing of their
            // own.
            Assert.True(o.Split('\n').All(l => l.Length == 0 || l.StartsWith("[")), o);
        }

        [Fact]
        public void S49_RestingOrderCancelledAtStop()
        {
            var o = Run(Flat(5), "DemoStrategy.功能扩展.撤单").Trim();
            // The buy rests at 2100.2, 50 below the flat market, so it never fills and is still
            // open at stop.
            Assert.StartsWith("[order] #1 IF1404 Buy Open 1@2100.2 Limit", o);
            Assert.Contains("IF1404:09:15:24.000->2150", o);
            Assert.EndsWith("[cancel] #1 已撤单", o);
        }

        [Fact]
        public void S55_CountsFollowFillsYesterdayLotsFirst()
        {
            // The run starts with 2 yesterday longs. Buying 1 adds a today long; the sell-close of
            // 3 takes the 2 yesterday lots first, then the 1 today; the sell-open of 2 leaves only
            // 2 today shorts.
            var m = Flat(5).File("positions.csv", "InstrumentID,PosiDirection,YdPosition,PositionCost\nIF1404,Buy,2,2140\n")
                .File("trades.csv", Hand + "2014-04-03 09:15:06,IF1404,Buy,Open,2150,1\n2014-04-03 09:15:12,IF1404,Sell,Close,2150,3\n2014-04-03 09:15:18,IF1404,Sell,Open,2150,2\n");
            Assert.DoesNotContain("[error]", Run(m, "DemoStrategy.功能扩展.仓位实时维护"));
            Assert.Equal(new object[] { 0, 0, 0, 2 }, new[] { "b昨仓", "b今仓", "s昨仓", "s今仓" }.Select(Field));
        }

        [Fact]
        public void S59_SharpeRatioFromOpeningAndClosingFills()
        {
            var m = Flat(5).File("trades.csv", Hand + "2014-04-03 09:15:06,IF1404,Buy,Open,2150,1\n2014-04-03 09:15:12,IF1404,Sell,Close,2160,1\n");
            Run(m, "DemoStrategy.功能扩展.计算夏普比率");
            // Fees are 0.000025 of the value at a 300 multiplier: 16.125 to open and 16.2 to
            // close. The 10-point gain is 3000, so capital ends at 1,002,967.675.
            double open = 2150 * 300 * 0.000025, close = 2160 * 300 * 0.000025, end = 1000000 - open - close + 3000;
            Assert.Equal(end, (double)Field("CurrentCapital"), 6);
            // Returns against the 1,000,000 start: 0 before trading, −16.125/1e6 after the open,
            // and the final return after the close.
            double[] r = { 0, -open / 1e6, end / 1e6 - 1 };
            // Sample standard deviation, dividing by n − 1 = 2.
            double sd = Math.Sqrt(r.Sum(x => (x - r.Average()) * (x - r.Average())) / 2);
            // The ratio is the final return over that deviation, compared to 9 decimals.
            Assert.Equal((end / 1e6 - 1) / sd, (double)Field("SharpRatio"), 9);
        }

        [Fact]
        public void S66_LatencyRowsWrittenToTheFile()
        {
            // A fresh temporary directory becomes the working directory and is restored in
            // finally, even if the run throws.
            string dir = Path.Combine(Path.GetTempPath(), "s66-" + Guid.NewGuid().ToString("N")), cwd = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            string o;
            try { o = Run(Flat(5), "DemoStrategy.功能扩展.计算委托到回报耗时"); }
            finally { Directory.SetCurrentDirectory(cwd); }
            // Path.Combine returns the name itself where it is rooted and places it inside dir
            // where it is not (as with a backslash name on Unix), so the file is found either way.
            var rows = File.ReadAllLines(Path.Combine(dir, @"c:\a.cvs")).Where(l => l.Length > 0).ToArray();
            // The directory is removed before the asserts, so a failing assert leaves nothing
            // behind.
            Directory.Delete(dir, true);
            Assert.Equal("序号,单号,发出时间,回报时间,耗时", rows[0]);
            // Each row is cut at the first comma from index 2 on: "1,,…" gives "1,," and "1,1,…"
            // gives "1,1,". The first data row has an empty second field; the second row has 1.
            Assert.Equal(new[] { "1,,", "1,1," }, rows.Skip(1).Select(l => l.Substring(0, l.IndexOf(',', 2) + 1)));
            Assert.Contains("[message] DemoStrategy的策略不能用于真实资金账户", o);
            Assert.Contains("收到委托回报:IF1404," + Long + ",Open,2100.2,1,已成交0,NoTradeQueueing,单号1", o);
        }

        [Fact]
        public void S71_FokBaitStepsUpToTheAsk()
        {
            var o = Run(Flat(20), "DemoStrategy.策略范例.FF高频");
            // Ten cancels come before order #11 fills at the 2150.2 ask.
            Assert.Equal(10, Count(o, "撤单成功回报:"));
            Assert.Contains("->买价:2150.2", o);
            Assert.Contains("[trade] #11 IF1404 Buy Open 1@2150.2", o);
        }

        [Fact]
        public void S72_BaitFillClosedAtTheOppositeTouch()
        {
            // A sawtooth from 2130 rising 2 a tick to 2168, repeating every 20 ticks.
            var m = new Market().Ticks("IF1404", Days, 30, i => 2130 + (i % 20) * 2);
            var o = Run(m, "DemoStrategy.策略范例.钓鱼", "--param", "Adjust=30");
            // A sell filled at the 2165.8 bid is met at once by a closing buy at the 2166.2 ask. A
            // buy filled at 2130.2 is likewise met by a sell at 2129.8.
            Assert.Contains("[trade] #2 IF1404 Sell Open 1@2165.8\n[order] #3 IF1404 Buy Close 1@2166.2", o);
            Assert.Contains("[trade] #1 IF1404 Buy Open 1@2130.2\n[trade] #3 IF1404 Buy Close 1@2130.2\n[order] #4 IF1404 Sell Close 1@2129.8", o);
            o = Run(m, "DemoStrategy.策略范例.钓鱼", "--at", "09:16:00=stop");  // the stop's cancels re-place no bait
            Assert.Matches(@"^\[user\] stop\n(\[cancel\] #\d+ 已撤单\n){2}$", o.Substring(o.IndexOf("[user] stop")));
        }

        [Fact]
        public void S73_SidesAlternateAndLimitsAtLastPlusTickFill()
        {
            var o = Run(Wave(300), "DemoStrategy.策略范例.阴阳线", "--cycle", "minute1");
            // Fields 3 and 4 of "[order] #n IF1404 Buy Open …" are direction and offset.
            var orders = o.Split('\n').Where(l => l.StartsWith("[order]")).Select(l => l.Split(' ')[3] + l.Split(' ')[4]).ToArray();
            Assert.True(orders.Length >= 8, o);
            // Orders come in pairs, close then open, and the side flips every pair: BuyClose,
            // BuyOpen, SellClose, SellOpen, BuyClose, and so on.
            for (int i = 0; i < orders.Length; i++) Assert.Equal(((i / 2) % 2 == 0 ? "Buy" : "Sell") + (i % 2 == 0 ? "Close" : "Open"), orders[i]);
            Assert.Equal(orders.Length / 2, o.Split('\n').Count(l => l.StartsWith("[trade]") && l.Contains(" Open ")));  // every open fills
        }

        [Fact]
        public void S74_CancelAndRequoteUntilXBelowMinusOne()
        {
            var o = Run(Flat(6), "DemoStrategy.策略范例.普通高频");
            // Six flat ticks lead to twelve cancel requests, each of them confirmed.
            Assert.Equal(12, Count(o, "撤单成功回报:"));
            Assert.Equal(12, Count(o, "发出撤单指令"));
            Assert.Contains("->买价:2151.2", o);
            Assert.EndsWith("->x:-2", o.Trim());
        }

        [Fact]
        public void S76_HeldLongBlocksTheBuySideUntilASellBreak()
        {
            var m = Wave(200).File("positions.csv", "InstrumentID,PosiDirection,YdPosition,PositionCost\nIF1404,Buy,1,2150\n");
            var orders = Run(m, "DemoStrategy.策略范例.布林带突破").Split('\n').Where(l => l.StartsWith("[order]")).ToArray();
            // The held long is closed before any new short is opened.
            Assert.StartsWith("[order] #1 IF1404 Sell Close 1@", orders[0]);
            Assert.StartsWith("[order] #2 IF1404 Sell Open 1@", orders[1]);
        }

        [Fact]
        public void S79_ReversesOnEachFillUntilMarginRunsOut()
        {
            var o = Run(Flat(20), "DemoStrategy.策略范例.反手保证金不足");
            Assert.Contains("首次开仓信号激进打单，提交限价单委托，OpenCount=1", o);
            Assert.Contains("发现开仓成交，成交手=1,立刻平仓！!", o);
            // Reversals continue until an opening sell is refused for lack of available funds.
            Assert.Contains("委托被拒绝:Open" + Short + "1手IF1404,委托拒绝原因:可用资金不足", o);
        }

        [Fact]
        public void S80_TimedOutOrdersChasedAndStopWaitsForCancels()
        {
            var o = Run(Wave(300), "DemoStrategy.策略范例.浮动止盈及止损", "--param", "AdditionTimes=-5", "--param", "WaitOrderSecond=20");
            // The chart is created with 120- and 240-period moving averages.
            Assert.Contains("[chart] create IF1404 MAIN#基础.MA(120)#基础.MA(240)", o);
            Assert.Contains("重新追单", o);
            // stop: the resting order cancelled, the list empty, the position closed, then the last line
            Assert.Matches(@"^\[cancel\] #\d+ 已撤单\n\[order\] #\d+ IF1404 Sell Close 1@[\d.]+ Limit\n策略结束\n", o.Substring(o.LastIndexOf("[cancel]")));
            Assert.EndsWith("策略结束", o.Trim());  // the stop's cancels are not chased again
        }

        /// <summary>Closing yesterday's lots must not mark today's position detail as closed.</summary>
        [Fact]
        public void S36_CloseAmountGoesToTheDetailOfTheLotsClosed()
        {
            // One yesterday long at 2140 plus today's buy. The close takes yesterday's lot, so
            // today's detail shows a close amount of 0 on each of the three ticks.
            var m = Flat(3).File("positions.csv", "InstrumentID,PosiDirection,YdPosition,PositionCost\nIF1404,Buy,1,2140\n")
                .File("trades.csv", Hand + "2014-04-03 09:00:00,IF1404,Buy,Open,2150,1\n2014-04-03 09:10:00,IF1404,Sell,Close,2155,1\n");
            Assert.Equal(3, Count(Run(m, "DemoStrategy.功能测试.查询持仓明细"), "\n0"));
        }
    }
}
