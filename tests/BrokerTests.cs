/*
 * Runs demo strategies through the host over synthetic tick series and checks the printed log of
 * orders, trades, rejects and cancels. Each log line is tagged by number, for example "[order] #1"
 * or "[reject] #3". The helpers If, Flat and Rb build a Market on the two Days with a price
 * function of the tick index, and Run adds "--symbol IF1404" ahead of any extra host options. Some
 * tests add positions.csv, trades.csv or account.csv files to set the starting state. Each test
 * builds its own Market, so the only shared state is the current directory, which O23 changes and
 * restores.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Tests.Printed;

namespace Tests
{
    /// <summary>Simulated-broker jobs (I01 … S30) run through the host, and the broker's rules.</summary>
    public class BrokerTests
    {
        /// <summary>
        /// Both trading days go into every Market built here. The rule tests on today's and
        /// yesterday's lots depend on the trading day changing between them.
        /// </summary>
        static readonly string[] Days = { "20140402", "20140403" };
        /// <summary>
        /// Header of a positions.csv file. Each row appended after it gives symbol, direction,
        /// yesterday's lots and cost, for example "IF1404,Sell,1,2160".
        /// </summary>
        const string Pos = "InstrumentID,PosiDirection,YdPosition,PositionCost\n";

        /// <summary>
        /// n is the tick count per day and the price function takes the tick index across the whole
        /// run. O12 passes a later start so that the replay reaches the session close.
        /// </summary>
        static Market If(int n, Func<int, double> price, string start = "09:15:00") { return new Market().Ticks("IF1404", Days, n, price, start: start); }
        static Market Flat(int n) { return If(n, i => 2150 - 0.2 * (i % 3)); }  // a 0.2 saw: an order at the touch fills within two ticks
        /// <summary>
        /// The prices cycle through 3500, 3501 and 3502 with a tick of 1. These rb1410 markets test
        /// the rules that keep today's and yesterday's lots apart.
        /// </summary>
        static Market Rb(int n) { return new Market().Ticks("rb1410", Days, n, i => 3500 + i % 3, tick: 1); }
        /// <summary>
        /// Tests for other symbols call Market.Run directly rather than this helper.
        /// </summary>
        static string Run(Market m, string cls, params string[] more) { return m.Run(cls, new[] { "--symbol", "IF1404" }.Concat(more).ToArray()); }

        [Fact]
        public void I01_CrossClosesTheOppositeSideThenOpens()
        {
            // The price swings ±3 around 2150 with a period of about 25 ticks, so the 3- and
            // 6-period averages cross several times. The output length of 120 is for 60 ticks on
            // each of the two days.
            var o = Run(If(60, i => 2150 + 3 * Math.Sin(i / 4.0)), "扩展微指标.CrossTrade", "--param", "N1=3", "--param", "N2=6");
            Has(o, "Sell Open 1@", "Buy Open 1@", "[trade] #4 IF1404 Buy CloseToday 1@", "output 1 '' length 120");
            Assert.DoesNotContain("[reject]", o);
        }

        [Fact]
        public void I16_BreakoutsCloseTheOtherSideAndAlternate()
        {
            // Within each block of 80 ticks, ticks 40–49 jump 8 up and ticks 60–69 jump 8 down,
            // giving one upward and one downward breakout. The first signal tries to close a
            // position that does not exist, is rejected, and only then opens.
            var o = Run(If(80, i => 2150 + (i % 80 >= 40 && i % 80 < 50 ? 8 : 0) - (i % 80 >= 60 && i % 80 < 70 ? 8 : 0)), "扩展微指标.布林带突破");
            Has(o, "[order] #1 IF1404 Buy Close 1@2158.2", "[reject] #1 可平仓位不足", "[trade] #2 IF1404 Buy Open 1@2158.2",
                "[trade] #3 IF1404 Sell Close 1@", "[trade] #4 IF1404 Sell Open 1@", "'布林带突破'");
            // Exactly four orders are expected: the rejected close, then three that trade.
            Assert.Equal(4, Count(o, "[order]"));
        }

        [Fact]
        public void O09_RejectQueueAndCancelByScript()
        {
            // The price climbs 0.4 per tick, so the script's order is rejected first and a later
            // one rests until the script cancels it.
            var o = Run(If(120, i => 2150 + 0.4 * i), "DemoStrategy.撤单回报");
            Has(o, "[reject] #1 报单价格非法\n报单回报,状态=Rejected", "可撤单列表中有:1条记录,下单时间是09:15:54\n发出撤单指令",
                "[cancel] #2 已撤单", "撤单成功回报:已撤单\n=============");
            Assert.Equal(5, Count(o, "可撤单列表中有"));  // ticks 11 … 15: the order meets the market from the tick after it
        }

        [Fact]
        public void O12_DownCrossOpensShortAndReversesThenFlatAtClose()
        {
            // With Qty=2 every opening order is for two lots. The final close at session end
            // therefore takes 4@.
            var o = Run(If(60, i => 2150 + 3 * Math.Sin(i / 4.0), "15:09:00"), "DemoStrategy.双均线策略", "--param", "Qty=2");
            Has(o, "快速均线下穿慢速均线,开空头仓位\n[order] #1 IF1404 Sell Open 2@2149.0739", "快速均线上穿慢速均线,平掉持有的空单,再开多头仓位",
                "快速均线下穿慢速均线,平掉持有的多单,再开空头仓位\n[order] #4 IF1404 Sell Close", "***********\n收盘平仓\n[order] #10 IF1404 Buy Close 4@");
            Assert.Equal(1, Count(o, "收盘平仓"));
            // The log must contain no one-lot order, which shows that Qty reached every order.
            Assert.DoesNotContain(" 1@", o);
        }

        [Fact]
        public void O16_ReturnsThenFillWithPosition()
        {
            // Six ticks of the 0.2 saw are enough for the limit order to pass through Unknown,
            // NoTradeQueueing and AllTraded.
            var o = Run(Flat(6), "DemoStrategy.委托成交回报");
            Has(o, "提交限价单委托\n[order] #1", "委托回报:已提交\n状态=Unknown", "委托回报:未成交\n状态=NoTradeQueueing",
                "委托回报:全部成交\n状态=AllTraded\n***************\n成交回报:IF1404,", "IF1404当前Buy仓持仓=1");
        }

        [Fact]
        public void O21_ReverseOnFillUntilMarginRunsOut()
        {
            // An available balance of 100000 covers one lot's margin, about 2149.6 × 300 × 0.12 ≈
            // 77386, but not a second lot. So the reverse open #3 is rejected while the close #2
            // trades.
            var o = Run(Flat(6).File("account.csv", "UserID,BrokerID,InvestorID,InvestorName,Available\n1,1,1,a,100000\n"), "DemoStrategy.反手保证金不足");
            Has(o, "首次开仓信号激进打单，提交限价单委托，OpenCount=1", "发现开仓成交，成交手=1,立刻平仓！!\n[order] #2 IF1404 Sell Close 1@2149.6",
                "同时反手开仓\n[order] #3 IF1404 Sell Open 1@2149.6", "[reject] #3 可用资金不足", "委托拒绝原因:可用资金不足", "[trade] #2 IF1404 Sell Close");
            // Without account.csv the default funds are enough, so the reverse open fills.
            o = Run(Flat(20), "DemoStrategy.反手保证金不足");
            Has(o, "[trade] #3 IF1404 Sell Open 1@");
            Assert.Equal(3, Count(o, "[order]"));  // the reverse open's own fill reverses nothing
        }

        [Fact]
        public void O23_ReturnRowsWrittenToTheFile()
        {
            var m = Flat(5);
            string cwd = Directory.GetCurrentDirectory(), o;
            // The strategy writes its rows to a relative-looking path, so the run happens inside
            // the market folder. The finally block restores the old directory so that later tests
            // do not depend on it.
            Directory.SetCurrentDirectory(m.Dir);
            try { o = Run(m, "DemoStrategy.计算委托到回报耗时"); }
            finally { Directory.SetCurrentDirectory(cwd); }
            var rows = File.ReadAllLines(Path.Combine(m.Dir, @"c:\a.cvs")).Where(l => l.Length > 0).ToArray();
            Assert.Equal("序号,单号,发出时间,回报时间,耗时", rows[0]);
            // Each row is cut after its first comma at index 2 or later. "1,,…" gives "1,," (the
            // row before an order number is known) and "1,1,…" gives "1,1," (the return for order
            // 1).
            Assert.Equal(new[] { "1,,", "1,1," }, rows.Skip(1).Select(l => l.Substring(0, l.IndexOf(',', 2) + 1)));
            Has(o, "[order] #1 IF1404 Buy Open 1@2099.8 Limit", "发出委托时间=", "收到委托回报:IF1404,", ",NoTradeQueueing,单号1,未成交");
        }

        [Fact]
        public void S01_LatenciesPrintedAtStopAfterFirstFill()
        {
            var o = Run(Flat(5), "DemoStrategy.功能测试.测试CTP与交易所网速");
            // The market buy fills at 2150.2, one 0.2 step above the first price 2150, and all
            // four printed latencies are 0ms.
            Has(o, "[order] #1 IF1404 Buy Open 1@2150.2 Market\n[trade] #1", "用户端到CTP的网络时间：0ms\n用户端到交易所的网络时间：0ms\nCTP到交易所的网络时间：0ms\n在成交之后，Trade和Order的延时：0ms");
        }

        [Fact]
        public void S10_TimingsPerTickAndRestingSellCancelledAtStop()
        {
            var o = Run(Flat(4), "DemoStrategy.功能测试.测试OnTick");
            // The limit sell at 2168.8 sits far above the saw, so it never fills and is cancelled
            // when the strategy stops.
            Has(o, "--->OnStart：09:15:00.000\n[order] #1 IF1404 Sell Open 1@2168.8 Limit", "[cancel] #1 已撤单\n已撤单");
            Assert.Equal(4, Count(o, "GetLastTickData："));
        }

        [Fact]
        public void S14_TakeProfitClosesTheLong()
        {
            // Ticks 0–12 are at 2150 and later ticks at 2162. The buy at 2150.2 gets a stop-loss
            // and a take-profit 10 away on each side. The jump past 2160.2 triggers the
            // take-profit, and the close fills at 2161.8.
            var o = Run(If(20, i => i % 20 < 13 ? 2150 : 2162), "DemoStrategy.功能测试.止赢止损");
            Has(o, "[trade] #1 IF1404 Buy Open 1@2150.2\n[order] stop-loss 2140.2 take-profit 2160.2 for IF1404 Buy",
                "[order] take-profit IF1404 at 2162\n[order] #2 IF1404 Sell Close 1@", "[trade] #2 IF1404 Sell Close 1@2161.8");
        }

        [Fact]
        public void S15_PositionsAtStartAndStopAndFillsByHand()
        {
            // The strategy starts with one yesterday short at 2160, plus a hand-entered fill
            // buying 2 to open on 2014-04-03. It runs on a 30-second cycle.
            var m = Flat(10).File("positions.csv", Pos + "IF1404,Sell,1,2160\n")
                .File("trades.csv", "time,InstrumentID,Direction,OffsetFlag,Price,Volume\n2014-04-03 09:15:30,IF1404,Buy,Open,2150,2\n");
            var o = Run(m, "DemoStrategy.功能测试.开仓平仓", "--cycle", "second30");
            Has(o, "[message] DemoStrategy的策略", "IF1404,Sell,1,0\n0", "成交回报触发:Open", "2手IF1404\n5", "IF1404,Sell,1,0\nIF1404,Buy,0,2");
        }

        [Fact]
        public void S16_QueuedOrderCancelledAtNextBar()
        {
            var o = Run(Flat(4), "DemoStrategy.功能测试.空策略");
            // A limit buy at 2129.8 stays below the saw, is queued, and is cancelled exactly once
            // at the next bar.
            Has(o, "[chart] create IF1404", "[order] #1 IF1404 Buy Open 1@2129.8 Limit\n[cancel] #1 已撤单");
            Assert.Equal(1, Count(o, "[cancel]"));
        }

        [Fact]
        public void S17_OrderListedAfterEachReturnAndCancelledAtTick150()
        {
            // The five-step saw 2150, 2150.2, …, 2150.8 keeps the order queued until the script
            // cancels it.
            var o = Run(If(150, i => 2150 + 0.2 * (i % 5)), "DemoStrategy.功能测试.撤单回报");
            Has(o, "报单回报,状态=NoTradeQueueing\n可撤单列表中有:1条记录,下单时间是09:15:24\n", "发出撤单指令\n[cancel] #1 已撤单", "撤单成功回报:已撤单");
        }

        [Fact]
        public void S18_CloseAllSplitsTodayAndYesterdayOnShfeOnly()
        {
            // On SHFE, two yesterday lots and one lot opened today are closed by two orders:
            // CloseToday 1 and Close 2. On IF1404 one Close order takes all three lots.
            var o = Rb(12).File("positions.csv", Pos + "rb1410,Buy,2,3490\n").Run("DemoStrategy.功能测试.全部平仓", "--symbol", "rb1410");
            Has(o, "[order] #2 rb1410 Sell CloseToday 1@3499 Limit\n[order] #3 rb1410 Sell Close 2@3499", "[trade] #3 rb1410 Sell Close 2@");
            o = Run(Flat(14).File("positions.csv", Pos + "IF1404,Buy,2,2140\n"), "DemoStrategy.功能测试.全部平仓");
            Has(o, "[order] #2 IF1404 Sell Close 3@", "[trade] #2 IF1404 Sell Close 3@");
        }

        [Fact]
        public void S20_OpenEvery50thTickAndDoubleCloseAt60()
        {
            // The strategy opens at tick 49 and closes twice at tick 59. The second close finds no
            // position and is rejected.
            var o = Run(If(125, i => 2150 + 0.2 * (i % 5)), "DemoStrategy.功能测试.连续平仓");
            Has(o, "49\n现在开仓\n[order] #1 IF1404 Buy Open 1@", "[trade] #1", "成交回报触发:Open", "59\n现在平仓\n[order] #2 IF1404 Sell Close 1@",
                "[reject] #3 可平仓位不足", "成交回报触发:Close", "124\n");
        }

        [Fact]
        public void S21_OpeningFillTriggersThreeCloses()
        {
            // After the 4-lot open, three one-lot closes use three different offset flags. On
            // IF1404 none is refused, so all four orders trade.
            var o = Run(Flat(14), "DemoStrategy.功能测试.无区分交易所平仓");
            Has(o, "[order] #1 IF1404 Buy Open 4@", "[order] #2 IF1404 Sell Close 1@", "[order] #3 IF1404 Sell CloseToday 1@", "[order] #4 IF1404 Sell Close 1@");
            Assert.Equal(4, Count(o, "[trade]"));
        }

        [Fact]
        public void S30_StockOrdersRejectAboveLimitAndFill()
        {
            // A stock held at 120 with a 0.01 tick. Order #3 at 142 is rejected as outside the
            // price limits, while the other orders fill.
            var o = new Market().Ticks("601098.SSE", Days, 6, i => 120, tick: 0.01).Run("DemoStrategy.功能测试.委托成交回报", "--symbol", "601098.SSE");
            Has(o, "[order] #3 601098.SSE Buy Open 100@142 Limit", "OnOrderRejected委托回报:报单价格超出涨跌停板\n状态=Rejected", "成交回报:1\n601098.SSE当前Buy仓持仓=100\n1   OnTrade   1");
            Assert.Equal(1, Count(o, "[reject]"));  // the order 10 below the ask rests
        }

        [Fact]
        public void Rules_ShfeClosesTodayAndYesterdayApart()
        {
            // Only today's lots: a plain close is refused on SHFE, close-today and the agnostic close take them.
            var o = Rb(14).Run("DemoStrategy.功能测试.无区分交易所平仓", "--symbol", "rb1410");
            Has(o, "[reject] #2 可平仓位不足", "[trade] #3 rb1410 Sell CloseToday 1@", "[trade] #4 rb1410 Sell CloseToday 1@");
            // Only a yesterday lot: close-today is refused, the plain close takes it, nothing is left for the third.
            o = Rb(14).File("positions.csv", Pos + "rb1410,Buy,1,3490\n").Run("DemoStrategy.功能测试.无区分交易所平仓", "--symbol", "rb1410");
            Has(o, "[reject] #1 可平仓位不足", "[trade] #2 rb1410 Sell Close 1@", "[reject] #3 可平仓位不足");
            // A lot bought on the day before is yesterday's once the trading day changes.
            o = Rb(14).File("trades.csv", "time,InstrumentID,Direction,OffsetFlag,Price,Volume\n2014-04-02 14:00:00,rb1410,Buy,Open,3490,1\n")
                .Run("DemoStrategy.功能测试.无区分交易所平仓", "--symbol", "rb1410");
            Has(o, "[reject] #2 可平仓位不足", "[trade] #3 rb1410 Sell Close 1@", "[reject] #4 可平仓位不足");
        }

        [Fact]
        public void Rules_AvailableMovesWithMarginFeesAndClosedProfit()
        {
            // Two classes run side by side: one trades and the other prints the available cash.
            // The price is 2000 for ticks 0–54 and 2010 afterwards.
            var o = Run(If(64, i => i % 64 < 55 ? 2000 : 2010), "DemoStrategy.功能测试.连续平仓,DemoStrategy.功能测试.Tick采样查询账户");
            // The distinct values of available cash, in the order they first appear.
            var cash = o.Split('\n').Where(l => l.StartsWith("可用资金:")).Select(l => double.Parse(l.Substring(5))).Distinct().ToArray();
            // The buy fills 0.2 above 2000 and the sell 0.2 below 2010, with 300 per point.
            double open = 2000.2 * 300, close = 2009.8 * 300;
            // The expected steps are: start at 1e6; hold margin 0.12 × 600060 = 72007.2, leaving
            // 927992.8; pay fee 0.000025 × 600060 = 15.0015; after the close, margin is released
            // and the result is 1e6 − 1203000 × 0.000025 + 2880 = 1002849.925.
            Assert.Equal(new[] { 1e6, 1e6 - open * 0.12, 1e6 - open * 0.12 - open * 0.000025, 1e6 - (open + close) * 0.000025 + close - open }, cash);
        }

        [Fact]
        public void Rules_UnfilledFakAndFokCancelledAtTheirFirstTick()
        {
            // With the price rising 0.4 per tick, the FAK buy at 2152.6 does not fill at its first
            // tick and is cancelled then.
            var o = Run(If(6, i => 2150 + 0.4 * i), "DemoStrategy.策略范例.反手保证金不足");
            Has(o, "[order] #1 IF1404 Buy Open 1@2152.6 FAK\n[cancel] #1 未成交已撤单");
            o = Run(Flat(20), "DemoStrategy.策略范例.FF高频");
            // Ten unfilled FAK/FOK orders are cancelled before order #11 fills at 2149.8.
            Assert.Equal(10, Count(o, "[cancel]"));
            Has(o, "[trade] #11 IF1404 Buy Open 1@2149.8");
        }

        [Fact]
        public void S10_FilledSellNotCancelledAtStop()
        {
            // The price climbs 1 per tick up to 2179, high enough for the resting sell to fill. So
            // nothing is left to cancel at stop.
            var o = Run(If(30, i => 2150 + i % 30), "DemoStrategy.功能测试.测试OnTick");
            Has(o, "[trade] #1 IF1404 Sell Open 1@");
            Assert.DoesNotContain("[cancel]", o);
        }
    }
}
