/*
 * Replays one day of IF1404 ticks for the demo strategies and checks the exact printed text, with
 * host lines for user buttons, timers, orders and dialogs mixed in. M builds the market, one tick
 * every step seconds from start at price 2150 + i, so each expected price or time can be read off
 * the tick index. --at schedules a user action at a clock time, and several classes joined by
 * commas run side by side. Run drops carriage returns, so the expected strings use plain '\n'.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Xunit;
using static Tests.Printed;

namespace Tests
{
    /// <summary>Replay, life cycle, scheduled tasks and timers (O01 … S65) run through the host.</summary>
    public class RuntimeTests
    {
        /// <summary>
        /// A single live day, so no history is loaded.
        /// </summary>
        static readonly string[] Day = { "20140403" };
        static Market M(int n, int step = 6, string start = "09:15:00", string day = "20140403")
        {
            // Tick k falls at start + k·step seconds; for example, tick 4 of M(5) is at 09:15:24
            // with price 2154.
            return new Market().Ticks("IF1404", new[] { day }, n, i => 2150 + i, step, start);
        }
        static string Run(Market m, string cls, params string[] more) { return m.Run(cls, new[] { "--symbol", "IF1404" }.Concat(more).ToArray()).Replace("\r", ""); }
        /// <summary>
        /// Timestamps on the replayed day. The expected strings format them with the same default
        /// ToString the comparisons rely on.
        /// </summary>
        static DateTime At(int h, int m, int s) { return new DateTime(2014, 4, 3, h, m, s); }
        /// <summary>Asserts the parts appear in this order.</summary>

        [Fact]
        public void O01_EachTickShowsServerTimeAndPrice()
        {
            var o = Run(M(3), "DemoStrategy.Tick时间戳");
            // One line per tick, 6 s apart, at prices 2150, 2151 and 2152.
            Assert.Equal("[" + At(9, 15, 0) + "],当前价为：2150\n[" + At(9, 15, 6) + "],当前价为：2151\n[" + At(9, 15, 12) + "],当前价为：2152\n", o);
        }

        [Fact]
        public void O02_AccountAndPositionEvery101Ticks()
        {
            var m = M(202).File("trades.csv", "time,InstrumentID,Direction,OffsetFlag,Price,Volume\n2014-04-03 09:00:00,IF1404,Buy,Open,2150,2\n");
            // With 202 ticks and a report every 101, there are two reports, each showing the 2-lot
            // long from trades.csv.
            var o = Run(m, "DemoStrategy.Tick采样查询账户");
            Assert.Equal(2, Count(o, "可用资金:"));
            Assert.Equal(2, Count(o, "持仓IF1404"));
            Assert.Equal(2, Count(o, ":2手"));
        }

        [Fact]
        public void O03_FullSampleThroughTasksButtonsAndDialog()
        {
            // 14:05 the user stops it, the 14:08 task starts it again, 15:00 the task stops it; the MAs cross after tick 240.
            var m = new Market().Ticks("IF1404", Day, 305, i => i < 240 ? 2200 - i * 0.2 : 2152 + (i - 240) * 2, 12, "14:00:00");
            // Two "y" answers are fed to the dialogs the strategy shows.
            var o = m.RunWith("y\ny\n", "DemoStrategy.范例", "--symbol", "IF1404", "--param", "Qty=2", "--at", "14:05:00=stop", "--at", "14:20:00=pause", "--at", "14:25:00=resume");
            InOrder(o, "合约：CFFEX", "初始资金", "[timer]", "OnBarOpen", "IF1404:14:00:00.000:2200", "[user] stop", "策略结束", "合约：CFFEX",
                "[user] pause", "[sound]", "[user] resume", "又开始运行了!", "这是第200个tick", "[dialog] 是否要开仓", "[order] #1 IF1404 Buy Open 2@", "策略结束");
            // No tick lines appear while the strategy is stopped (14:06), paused (14:22) or after
            // the 15:00 stop.
            Assert.DoesNotContain("IF1404:14:06:00", o);
            Assert.DoesNotContain("IF1404:14:22:00", o);
            Assert.DoesNotContain("IF1404:15:00:00", o);
        }

        [Fact]
        public void O05_BarOpenShowsPreviousAndNewOpen()
        {
            // Ten ticks a minute, so 25 ticks make three bars opening at 2150, 2160 and 2170. The
            // first has no previous bar, printed as NaN.
            var o = Run(M(25), "DemoStrategy.测试OnBarOpen", "--cycle", "minute1");
            Assert.Equal("新的Bar创建时，上一个Bar的开盘价是NaN,现在新创建的Bar的开盘价是2150\n新的Bar创建时，上一个Bar的开盘价是2150,现在新创建的Bar的开盘价是2160\n"
                + "新的Bar创建时，上一个Bar的开盘价是2160,现在新创建的Bar的开盘价是2170\n", o);
        }

        [Fact]
        public void O06_BarOpenThenTicksInTheLog()
        {
            var o = Run(M(25), "DemoStrategy.测试OnTick", "--cycle", "minute1");
            Assert.Equal(3, Count(o, "IF1404Minute1__OnBarOpen"));
            Assert.Equal(25, Count(o, "__OnTick"));
            // Each new bar's OnBarOpen sits between the last tick of the old bar and the first
            // tick of the new one.
            InOrder(o, "__OnTick1\nIF1404Minute1__OnBarOpen\nIF1404Minute1__OnTick2", "__OnTick2\nIF1404Minute1__OnBarOpen\nIF1404Minute1__OnTick3");
        }

        [Fact]
        public void O08_StartPrintsTheParseError()
        {
            Assert.StartsWith("Error=", Run(M(2), "DemoStrategy.异常处理"));
        }

        [Fact]
        public void O10_TasksStartAndStopAgainAfterTheUserStopped()
        {
            // Ticks every 10 s from 15:09:00 to 15:12:00. The user stops at 15:09:30, and the
            // tasks later start the strategy again and stop it.
            var o = Run(M(19, 10, "15:09:00"), "DemoStrategy.定时任务", "--at", "15:09:30=stop", "--param", "Qty=2");
            InOrder(o, "[order]", "Open 2@2150.2", "IF1404:15:09:20.000->2152", "[user] stop", "[order]", "Close 2@2151.8",
                "[order]", "Open 2@2155.2", "IF1404:15:10:00.000->2156", "IF1404:15:10:50.000->2161", "[order]", "Close 2@2160.8");
            // The 15:09:30 and 15:11:00 ticks come while the strategy is stopped, so they print
            // nothing.
            Assert.DoesNotContain("15:09:30.000", o);
            Assert.DoesNotContain("15:11:00.000", o);
        }

        [Fact]
        public void O11_WaitBlocksEachTick()
        {
            var watch = Stopwatch.StartNew();
            var o = Run(M(5), "DemoStrategy.测试耗时Run");
            Assert.True(watch.ElapsedMilliseconds >= 500, "Wait(100) on 5 ticks took " + watch.ElapsedMilliseconds + " ms");
            InOrder(o, "[message]", "*" + At(9, 15, 0), "*" + At(9, 15, 24));
        }

        [Fact]
        public void O13_EmptyTemplateShowsNothing()
        {
            // Five ticks a minute apart from 09:58:00 produce an empty report.
            Assert.Equal("", Run(M(5, 60, "09:58:00"), "DemoStrategy.空策略模板"));
        }

        [Fact]
        public void O15_StopsItselfOnTheSixthTick()
        {
            var o = Run(M(9), "DemoStrategy.策略内部停止");
            // Ticks 0 to 5 print, then the strategy stops itself, and the three later ticks print
            // nothing.
            Assert.EndsWith("\n[0]\n[1]\n[2]\n[3]\n[4]\n[5]\n*****\n触发Exit！！！\n", o);
        }

        [Fact]
        public void O17_FlattensAtFifteenFourteen()
        {
            var m = M(7, 20, "15:13:00").File("trades.csv", "time,InstrumentID,Direction,OffsetFlag,Price,Volume\n2014-04-03 09:00:00,IF1404,Buy,Open,2150,2\n");
            // One class leaves a buy resting at 2100.2. The other flattens at 15:14, cancelling
            // that order and closing the 2 lots from trades.csv.
            var o = Run(m, "DemoStrategy.收盘定时清仓,DemoStrategy.功能扩展.撤单");
            InOrder(o, "Open 1@2100.2", "IF1404:15:13:40.000->2152", "[cancel]", "Close 2@", "IF1404:15:14:00.000->2153");
        }

        [Fact]
        public void O18_AccountCheckStaysInForce()
        {
            // The account and expiry checks stay in force: no run here holds the account they want.
            Assert.Equal("账号不对!\n账号不对!\n账号不对!\n", Run(M(3), "DemoStrategy.限制策略使用"));
        }

        [Fact]
        public void O19_FiveSecondTimerSetAtStartDroppedAtStop()
        {
            var o = Run(M(5), "DemoStrategy.间隔时间任务", "--param", "Qty=2");
            // Opens 2 at 2149.8 and, after the timer is stopped, closes at 2153.8, which is the
            // last tick's 2154 less 0.2.
            InOrder(o, "[timer] mytask every 5000 ms", "[order] #1", "Open 2@2149.8", "IF1404:09:15:00.000->2150", "[timer] stopped", "Close 2@2153.8");
        }

        [Fact]
        public void O22_TimerEvery500ThenEvery100AfterResumeNothingWhilePaused()
        {
            var o = Run(M(40), "DemoStrategy.固定时间执行任务", "--speed", "25", "--at", "09:16:00=pause", "--at", "09:16:30=resume");
            // Pause drops the 500 ms timer and resume sets a 100 ms one.
            InOrder(o, "[timer] timer every 500 ms", "[user] pause", "[timer] stopped", "[user] resume", "[timer] timer every 100 ms", "Timer 任务");
            int pause = o.IndexOf("[user] pause"), resume = o.IndexOf("[user] resume");
            Assert.DoesNotContain("Timer 任务", o.Substring(pause, resume - pause));
        }

        [Fact]
        public void S02_TickLineWithTimingAndBarText()
        {
            var o = Run(M(12), "DemoStrategy.功能测试.Tick时间戳", "--cycle", "minute1");
            InOrder(o, "基础.Main;基础.VOL", "5分钟", At(9, 15, 6).ToLongTimeString() + "\t2151\t", "耗时：0毫秒", "5分钟", At(9, 16, 0).ToLongTimeString() + "\t2160\t");
            // The timing text appears once per tick.
            Assert.Equal(12, Count(o, "耗时："));
        }

        [Fact]
        public void S03_AvailableOnEveryTick()
        {
            // Available funds stay at the 1,000,000 start on each of the three ticks.
            Assert.Equal("可用资金:1000000\n可用资金:1000000\n可用资金:1000000\n", Run(M(3), "DemoStrategy.功能测试.Tick采样查询账户"));
        }

        [Fact]
        public void S06_TaskRestartsAStoppedStrategyOnTheClock()
        {
            // Ticks at :15 past each minute: the tasks run between ticks with the clock at their own time.
            var o = Run(M(260, 60, "10:00:15"), "DemoStrategy.功能测试.定时", "--at", "10:10:00=stop");
            // The user stops the strategy at 10:10, and a single task run later creates the chart
            // again. The report ends with the 14:14 mark.
            InOrder(o, "[chart]", "MAIN", "[user] stop", "定时任务", "[chart]", "MAIN", "=================" + At(14, 14, 0) + "\n");
            Assert.Equal(1, Count(o, "定时任务"));
        }

        [Fact]
        public void S09_BarOpenBeforeTheTickThatOpensIt()
        {
            var o = Run(M(12), "DemoStrategy.功能测试.测试OnBarOpen", "--cycle", "minute1");
            // OnBarOpen comes before the tick that opens its bar, both for the first bar and for
            // the 09:16:00 bar.
            Assert.StartsWith("OnBarOpen:09:15:00.000\nOnTick:09:15:00.000\nOnTick:09:15:06.000\n", o);
            InOrder(o, "OnTick:09:15:54.000\nOnBarOpen:09:16:00.000\nOnTick:09:16:00.000\n");
            Assert.Equal(12, Count(o, "OnTick:"));
        }

        [Fact]
        public void S12_CycleNameThenWaitTextPastThirtyTicks()
        {
            var o = Run(M(32), "DemoStrategy.功能测试.测试Wait");
            Assert.Equal(32, Count(o, "BarOpen"));
            Assert.Equal(30, Count(o, "Tick\n"));
            // BarOpen fires on all 32 ticks but the Tick text only on the first 30; the last two
            // ticks print the wait text instead.
            Assert.EndsWith("Tick\nBarOpen\nIF1404等待20秒\nBarOpen\nIF1404等待20秒\n", o);
        }

        [Fact]
        public void S22_NowOnEveryTick()
        {
            Assert.Equal("*" + At(9, 15, 0) + "\n*" + At(9, 15, 6) + "\n", Run(M(2), "DemoStrategy.功能测试.测试耗时Run"));
        }

        [Fact]
        public void S27_StopsItselfOnTheSixthTick()
        {
            var o = Run(M(9), "DemoStrategy.功能测试.策略内部停止");
            Assert.EndsWith("[4]\n[5]\n*****\n触发Exit！！！\n", o);
        }

        [Fact]
        public void S31_StopInsideOnStartRunsOnStopOnce()
        {
            // Stopping inside OnStart still runs OnStop once, and no tick is handled.
            Assert.Equal("OnStart\nOnStop\n", Run(M(3), "DemoStrategy.功能测试.测试OnStart"));
        }

        [Fact]
        public void S39_TimerPassesItsStateNothingWhilePaused()
        {
            var o = Run(M(30), "DemoStrategy.功能测试.固定时间执行任务", "--speed", "20", "--at", "09:15:48=pause", "--at", "09:16:00=resume");
            // The 1 ms timer's text carries the current year, taken from the wall clock rather
            // than from the replay.
            InOrder(o, "[timer] OnTimer every 1 ms", DateTime.Now.Year.ToString(), "[user] pause", "[timer] stopped", "[user] resume", "[timer] OnTimer every 100 ms", "OnResume");
            int pause = o.IndexOf("[timer] stopped"), resume = o.IndexOf("[user] resume");
            // Between the timer's stop and the resume, nothing else is printed.
            Assert.Equal("[timer] stopped\n", o.Substring(pause, resume - pause));
        }

        [Fact]
        public void S50_TasksStartAndStopInClockOrderWithTheUsersButton()
        {
            // Both tasks and the button fall between two ticks; they run in the order of their times.
            var o = Run(M(3, 100, "15:19:00"), "DemoStrategy.功能扩展.定时任务", "--at", "15:19:30=stop");
            // Ticks come at 15:19:00, 15:20:40 and 15:22:20, so both tasks and the 15:19:30 stop
            // fall in the gaps between them.
            Assert.Equal("Start\n[user] stop\nStop\nStart\nStop\n", o);
        }

        [Fact]
        public void S51_StartPrintsTheParseError()
        {
            Assert.StartsWith("Error=", Run(M(2), "DemoStrategy.功能扩展.异常处理"));
        }

        [Fact]
        public void S56_FiveSecondOnTimerSetAtStartDroppedAtStop()
        {
            var o = Run(M(5), "DemoStrategy.功能扩展.间隔时间任务", "--param", "Qty=2");
            // Same sequence as the 5000 ms timer case above: open at 2149.8, timer stopped, close
            // at 2153.8.
            InOrder(o, "[timer] OnTimer every 5000 ms", "Open 2@2149.8", "IF1404:09:15:00.000->2150\n", "[timer] stopped", "Close 2@2153.8");
        }

        [Fact]
        public void S58_AccountCheckStaysInForce()
        {
            Assert.Equal("账号不对!\n账号不对!\n账号不对!\n", Run(M(3), "DemoStrategy.功能扩展.限制策略使用"));
        }

        [Fact]
        public void S65_LockedOnTradeSeesTheFills()
        {
            // The locking class runs beside the timed-task class, whose orders produce the fills
            // that OnTrade sees.
            var o = Run(new Market().Ticks("IF1404", Day, 5, i => 2150), "DemoStrategy.功能扩展.串行访问事件函数,DemoStrategy.定时任务");
            Assert.Contains("[trade]", o);
            Assert.DoesNotContain("[error]", o);
        }

        [Fact]
        public void TaskStartAtTheFirstTickWaitsForItsQuote()
        {
            // The 15:10 task starts the strategy before the 15:10 tick is replayed; OnStart must still see its ask.
            var o = Run(M(3, 10, "15:10:00"), "DemoStrategy.定时任务");
            // The first order is priced at the 2150.2 ask even though the 15:10 tick has not yet
            // been printed.
            InOrder(o, "[order] #1", "Open 1@2150.2", "IF1404:15:10:00.000->2150");
            Assert.DoesNotContain("[reject] #1", o);
        }

        [Fact]
        public void ClassesRunSideBySide()
        {
            var o = Run(M(3), "DemoStrategy.功能测试.代码指定周期,DemoStrategy.功能测试.测试耗时Run");
            // Only the second class prints, once per tick; the first adds nothing to the report.
            Assert.Equal("*" + At(9, 15, 0) + "\n*" + At(9, 15, 6) + "\n*" + At(9, 15, 12) + "\n", o);
        }
    }
}
