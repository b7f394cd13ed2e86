/*
 * Builds a simulated market of IF1404 ticks on one trading day, starting at 09:15:00, together
 * with an account file, then runs a named strategy class and compares its printed lines with the
 * expected dialogs, orders, sounds, messages, chart marks, account data and window output. M and
 * Run are shared setup for every test, and they fix the symbol and the default price path. In each
 * test the Market is configured first (extra ticks, files) and Run is called last. The order
 * checks use Count and InOrder, and the expected ask is always the last price plus 0.2.
 */
using System;
using System.Linq;
using DevelopLibrary.Enums;
using Xunit;
using static Tests.Printed;

namespace Tests
{
    /// <summary>Issue 5: messages, sounds, charts, trade lines, accounts, pushed events, windows, the native call.</summary>
    public class ServiceTests
    {
        static readonly string[] Day = { "20140403" };
        /// <summary>
        /// Two accounts, 8001 and 8002. Several tests replace this file to change the available
        /// funds or to leave only an unlisted account.
        /// </summary>
        const string Users = "UserID,BrokerID,InvestorID,InvestorName,Available\n8001,00011,800001,甲,1000000\n8002,00012,800002,乙,900\n";
        const string Buy = "IF1404 Buy Open ";
        /// <summary>
        /// With the default price and a step of 6, tick i has price 2150 + i % 10 and comes i*6
        /// seconds after 09:15:00. For example, i=99 gives 2159 at 09:24:54.
        /// </summary>
        static Market M(int n, Func<int, double> price = null, int step = 6)
        {
            return new Market().Ticks("IF1404", Day, n, price ?? (i => 2150 + i % 10), step).File("account.csv", Users);
        }
        /// <summary>
        /// Always passes --symbol IF1404 before the extra options and strips carriage returns, so
        /// expected strings use \n only.
        /// </summary>
        static string Run(Market m, string input, string cls, params string[] more)
        {
            return m.RunWith(input, cls, new[] { "--symbol", "IF1404" }.Concat(more).ToArray()).Replace("\r", "");
        }

        // ---- messages, dialogs, sounds, mail, QQ ----------------------------------------------------
        [Fact]
        public void O20_CrossAsksThenBuysAtAsk()
        {
            // The price falls 0.2 per tick from 2200 until i=239, then rises by 2 from 2152 at
            // i=240. The buy at 2254.2 is the ask when the last price is 2254 (i=291). The final
            // tick, i=304, is 2280 at 09:45:24 (1824 s after the start).
            var o = Run(M(305, i => i < 240 ? 2200 - i * 0.2 : 2152 + (i - 240) * 2), "y\n", "DemoStrategy.人工确认下单", "--param", "Qty=2");
            Assert.Equal(305, Count(o, "IF1404:"));
            InOrder(o, "IF1404:" + new DateTime(2014, 4, 3, 9, 15, 0) + ":2200", "[dialog] 是否要开仓\n[order] #1 " + Buy + "2@2254.2", "IF1404:" + new DateTime(2014, 4, 3, 9, 45, 24) + ":2280");
            Assert.Equal(1, Count(o, "[dialog]"));
        }

        [Fact]
        public void S60_DialogAtFifthTick()
        {
            // The fifth tick (i=4) has price 2154, so the confirmed order goes in at the ask of
            // 2154.2.
            InOrder(Run(M(8), "y\n", "DemoStrategy.功能扩展.人工确认下单", "--param", "Qty=2"), "[dialog] 是否要开仓\n[order] #1 " + Buy + "2@2154.2");
        }

        [Fact]
        public void Dialog_OnlyYOrYesConfirms()
        {
            foreach (var a in new[] { "yes\n", "Y\n" }) Assert.Contains("[order]", Run(M(6), a, "DemoStrategy.功能扩展.人工确认下单"));
            // Any other answer, including an empty line or no input at all, leaves only the dialog
            // line and places no order.
            foreach (var a in new[] { "no\n", "yess\n", "\n", "" }) Assert.Equal("[dialog] 是否要开仓\n", Run(M(6), a, "DemoStrategy.功能扩展.人工确认下单"));
        }

        [Fact]
        public void S05_ConfirmedCloseAll()
        {
            // A long position of 2 lots from the previous day, which the strategy closes with a
            // Sell Close of the same size after confirmation.
            var m = M(3).File("positions.csv", "InstrumentID,PosiDirection,YdPosition,PositionCost\nIF1404,Buy,2,2150\n");
            var o = Run(m, "y\n", "DemoStrategy.功能测试.清仓");
            InOrder(o, "[dialog] DemoStrategy的策略不能用于真实资金账户", "开始清仓", "[order] #1 IF1404 Sell Close 2@", "[trade] #1");
        }

        /// <summary>
        /// Available funds of 999 instead of 1000000 trigger the low-funds sounds across 202 ticks.
        /// </summary>
        static string Sounds(string cls) { return Run(M(202).File("account.csv", Users.Replace("1000000", "999")), "", cls); }
        [Fact]
        public void O24_OldSoundsOnLowFunds() { Assert.Equal("[sound] Start\n[sound] Warning\n[sound] Warning\n[sound] Stop\n", Sounds("MyNameSpace.声音报警范例")); }
        [Fact]
        public void S28_SoundsOnLowFunds() { Assert.Equal("[sound] Coin\n[sound] Warn\n[sound] Warn\n[sound] Cash\n", Sounds("DemoStrategy.功能测试.声音报警范例")); }

        [Fact]
        public void S11_QQAtStartAndOnFill()
        {
            // The order at 2159.2 matches the tenth tick (i=9, price 2159). The message about the
            // fill must come after the trade line.
            InOrder(Run(M(12), "", "DemoStrategy.功能测试.发送QQ"), "[qq] (all) | 策略开始启动,该信息群发",
                "[qq] 红璟程序化交易平台 | 策略开始启动,该信息指定发送", "[order] #1 " + Buy + "1@2159.2", "[trade]", "[qq] (all) | IF1404成功交易1手。");
        }

        [Fact]
        public void S19_MailAtStartAndOnFill()
        {
            InOrder(Run(M(12), "", "DemoStrategy.功能测试.发送邮件"), "[mail] trader@mail.example | 策略开始启动 | 开始交易",
                "[order] #1", "[trade]", "[mail] trader@mail.example | 策略成功交易 | IF1404成交了1手");
        }

        [Fact]
        public void S78_QQWhenNoTickForATimerInterval()
        {
            // One tick, then 4.1 s of silence: the 2 s timer arms at 2 s and alerts at 4 s.
            Assert.Contains("[qq] (all) | 行情断网啦!", Run(M(1), "", "DemoStrategy.策略范例.行情断网检查", "--speed", "4100"));
        }

        // ---- charts and trade lines ----------------------------------------------------------------
        static string Marks(string cls)
        {
            // Strips the expected chart creation and the text at tick 100 (i=99, 09:24:54, 2159),
            // plus the image prefix at tick 200 (i=199, 09:34:54, 2159). Only the image name is
            // left to compare.
            return Run(M(200), "", cls).Replace("[chart] create IF1404 基础.Main#基础.MA(120)#基础.MA(240);成交量.VOLMA(60)\n[chart] text 2014-04-03 09:24:54 2159 这是第100个tick\n[chart] image 2014-04-03 09:34:54 2159 ", "");
        }
        [Fact]
        public void O14_ChartTextAt100DownArrowAt200() { Assert.Equal("DownArrow\n", Marks("DemoStrategy.打开图表标识")); }
        [Fact]
        public void S61_ChartTextAt100ArrowUpAt200() { Assert.Equal("true_arrowup\n", Marks("DemoStrategy.功能扩展.打开图表标识")); }

        [Fact]
        public void S04_PointEachTick()
        {
            Assert.Equal("[chart] create IF1404 \n[chart] image 2014-04-03 09:15:00 2150 Point\n[chart] image 2014-04-03 09:15:06 2151 Point\n",
                Run(M(2), "", "DemoStrategy.功能测试.画点"));
        }

        /// <summary>
        /// Header of the drawn-lines file. A line is matched by its name and symbol and runs from
        /// (time1, price1) to (time2, price2).
        /// </summary>
        const string Lines = "name,symbol,time1,price1,time2,price2\n";
        [Fact]
        public void S81_MarkAtTradeLineEachBar()
        {
            var m = M(25).File("lines.csv", Lines + "范例线,IF1404,2014-04-03 09:10:00,2135,2014-04-03 09:40:00,2165\n");
            // The line climbs 30 points over 30 minutes, so it is at 2140 at 09:15, 2141 at 09:16
            // and 2142 at 09:17. The 25 ticks end at 09:17:24, which gives three one-minute bars.
            Assert.Equal("[chart] create IF1404 \n[chart] image 2014-04-03 09:15:00 2140 roundcross\n[chart] image 2014-04-03 09:16:00 2141 roundcross\n[chart] image 2014-04-03 09:17:00 2142 roundcross\n",
                Run(m, "", "DemoStrategy.画线范例.点画交易线", "--cycle", "minute1"));
        }

        [Fact]
        public void TradeLine_OnlyItsNameAndSymbol()
        {
            var m = M(5).File("lines.csv", Lines + "范例线,IF1405,2014-04-03 09:10:00,2135,2014-04-03 09:40:00,2165\n别的线,IF1404,2014-04-03 09:10:00,2135,2014-04-03 09:40:00,2165\n");
            // Neither row matches both the expected name and IF1404, so nothing beyond the chart
            // creation is printed.
            Assert.Equal("[chart] create IF1404 \n", Run(m, "", "DemoStrategy.画线范例.点画交易线"));
        }

        [Fact]
        public void S82_OneBreakoutEntryOnDrawnLines()
        {
            // Up through 2155 (buy), down through 2145 later: no second entry without a closing fill.
            var m = M(30, i => i < 15 ? 2150.5 + i : 2164.5 - (i - 15) * 2)
                .File("lines.csv", Lines + "压力线,IF1404,2014-04-03 09:00:00,2155,2014-04-03 10:00:00,2155\n支撑线,IF1404,2014-04-03 09:00:00,2145,2014-04-03 10:00:00,2145\n");
            var o = Run(m, "", "DemoStrategy.画线范例.获得交易线");
            // The price goes through 2155 at i=5 (2155.5), so the breakout buy uses the ask of
            // 2155.7.
            Assert.StartsWith("[chart] create IF1404 \n[order] #1 " + Buy + "1@2155.7", o);
            Assert.Equal(1, Count(o, "[order]"));
        }

        // ---- accounts and pushed events ----------------------------------------------------------------
        [Fact]
        public void S23_InvestorName() { Assert.Equal("投资都姓名：甲\n", Run(M(1), "", "DemoStrategy.功能测试.投资者信息")); }

        [Fact]
        public void S25_LoggedInThenSelectedAccounts()
        {
            // The first line lists both logged-in accounts, the second only the selected one. Each
            // field ends with a tab.
            Assert.Equal("甲\t800001\t00011\t已登录\t127.0.0.1\t乙\t800002\t00012\t已登录\t127.0.0.1\t\n甲\t800001\t00011\t已登录\t127.0.0.1\t\n",
                Run(M(1), "", "DemoStrategy.功能测试.多账户用户信息"));
        }

        [Fact]
        public void S52_UnlistedAccountStopsQuietly()
        {
            var m = M(3).File("account.csv", "UserID,BrokerID,InvestorID,InvestorName,Available\n9,00009,999,丙,500\n");
            // Account 999 is not in the strategy's allowed set, so the run prints nothing at all.
            Assert.Equal("", Run(m, "", "DemoStrategy.功能扩展.限定用户"));
        }

        /// <summary>
        /// The same available funds are printed twice, once for each answer to a query.
        /// </summary>
        [Fact]
        public void S40_AccountQueriesAnswerLater() { Assert.Equal("可用资金1000000\n可用资金1000000\n", Run(M(1), "", "DemoStrategy.功能测试.从服务器查询资金")); }

        [Fact]
        public void S24_StatusAtFirstAndAfterLastTick()
        {
            var o = Run(M(3), "", "DemoStrategy.功能测试.开收盘事件");
            // The status event reports Continous at the first tick and Closed at 09:15:12, the
            // time of the third and last tick.
            Assert.Equal("交易所代码:CFFEX\n合约在交易所的代码:IF1404\n合约代码:IF1404\n合约交易状态:Continous\n进入本状态时间:09:15:00\n进入本状态原因:自动切换\n" +
                "交易所代码:CFFEX\n合约在交易所的代码:IF1404\n合约代码:IF1404\n合约交易状态:Closed\n进入本状态时间:09:15:12\n进入本状态原因:收盘\n", o);
        }

        [Fact]
        public void S29_SignalsPushedAtTheirTimeInTimeOrder()
        {
            // Out of order in the file; the one after the last tick never comes.
            var m = M(3).File("signals.csv", "time,MainAccount,InstrumentID,OffsetFlag,Direction,Price,Volume\n2014-04-03 09:15:09,A2,IF1404,Close,Sell,2160,1\n" +
                "2014-04-03 09:15:07,A1,IF1404,Open,Buy,2151.2,2\n2014-04-03 09:20:00,A3,IF1404,Open,Buy,1,1\n");
            // Two strategy classes run together, separated by a comma. The tick-time strategy
            // supplies the price lines, and the pushed signals must fall between them.
            var o = Run(m, "", "DemoStrategy.功能测试.学习中心事件,DemoStrategy.Tick时间戳");
            // A1 (09:15:07) comes before A2 (09:15:09) even though the file lists it second, and
            // both come between the ticks at 09:15:06 and 09:15:12.
            InOrder(o, "当前价为：2151", "A1\n" + EnumOffsetFlagType.Open + "\n" + EnumDirectionType.Buy + "\n2151.2\n2\nA1\n",
                "A2\n" + EnumOffsetFlagType.Close + "\n" + EnumDirectionType.Sell + "\n2160\n1\nA2\n", "当前价为：2152");
            Assert.DoesNotContain("A3", o);
        }

        [Fact]
        public void S38_ExchangeClocksEachSecond()
        {
            var o = Run(M(1), "", "DemoStrategy.功能测试.获取交易所时间", "--speed", "1300");
            // Every exchange clock reports the time of the single tick at 09:15:00.
            var t = new DateTime(2014, 4, 3, 9, 15, 0).ToString();
            InOrder(o, "CZCETIME:" + t, "DCETIME:" + t, "FFEXTIME:" + t, "INETIME:" + t, "SHFETIME:" + t);
        }

        // ---- the native call -------------------------------------------------------------------------
        [Fact]
        public void S07_NativeSumEqualsManagedSum()
        {
            // Keeps only the first tab-separated field of each timing line.
            var sums = Run(M(3), "", "DemoStrategy.功能测试.调用C函数").Split('\n').Where(l => l.Contains("算法耗时：")).Select(l => l.Split('\t')[0]);
            // Running sums 1, 3 and 6 over three ticks, each printed twice: once for the native
            // result and once for the managed result.
            Assert.Equal(new[] { "1", "1", "3", "3", "6", "6" }, sums);
        }

        // ---- windows (under xvfb-run) ----------------------------------------------------------------
        static Market Others(params string[] symbols)
        {
            var m = M(5);
            // A second before the chart's ticks, so each of its ticks sees their newest price.
            for (int k = 0; k < symbols.Length; k++) { int d = 7 * (k + 1); m.Ticks(symbols[k], Day, 5, i => 2140 + d + i, 6, "09:14:59"); }
            return m;
        }

        [Fact]
        public void S84_WindowShowsSpreads()
        {
            var o = Run(Others("000300.SSE", "IF1401"), "", "DemoStrategy.窗口范例.多合约.多合约OnTick");
            // At the last tick, -7 is 2151 minus 2158 and -4 is 2154 minus 2158.
            Assert.Equal("[window] show Form1\n[window] closed Form1: -7 | -4\n", o);
        }

        [Fact]
        public void S85_WindowShowsLastPriceAndButtonBuys()
        {
            // The --at options trigger user actions at the given tick times: pause, resume and a
            // click on the open button.
            var o = Run(M(5), "", "DemoStrategy.窗口范例.窗口下单.窗口下单", "--at", "09:15:06=pause", "--at", "09:15:12=resume", "--at", "09:15:18=click:开仓");
            InOrder(o, "[window] show Form1", "0   2150", "[user] pause", "[window] show Form1", "[order] #1 " + Buy + "10@2152.2",
                "0   2154", "[window] closed Form1: 2154");
            // Started again after a stop, the strategy opens a new window.
            o = Run(M(5), "", "DemoStrategy.窗口范例.窗口下单.窗口下单", "--at", "09:15:00=start", "--at", "09:15:06=stop", "--at", "09:15:12=start", "--at", "09:15:18=click:开仓");
            InOrder(o, "[window] closed Form1: 2150", "[window] show Form1\n0   2152", "[order] #1 ", "[window] closed Form1: 2154");
        }

        [Fact]
        public void S86_WindowGridShowsBasis()
        {
            var o = Run(Others("000300.SSE", "IF1403", "IF1406", "IF1409"), "", "DemoStrategy.窗口范例.基差监控.基差监控");
            // The basis of each row is the index price 2151 minus that contract's price. For
            // example, IF1409 at 2172 gives -21.
            Assert.Equal("[window] show Form1\n[window] closed Form1: HS300 2151 0 | IF1403 2158 -7 | IF1404 2154 -3 | IF1406 2165 -14 | IF1409 2172 -21\n", o);
        }

        [Fact]
        public void S87_LogWindowAndOrderButton()
        {
            var o = Run(M(3), "", "DemoStrategy.窗口范例.多日志窗口.多日志窗口", "--at", "09:15:06=click:开仓");
            // The window prints one counter line per tick (1, 2, 3), and the click at 09:15:06
            // produces a 10-lot buy.
            InOrder(o, "[window] show IF1404\n1\n[user] click:开仓\n[order] #1 " + Buy + "10@2150.2", "\n2\n3\n[window] closed IF1404: IF1404当前的价格是:2152\n");
        }
    }
}
