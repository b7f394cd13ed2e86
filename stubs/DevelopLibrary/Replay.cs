// Stand-in for the platform's run loop: replays the live ticks of every contract in use in time
// order, runs scheduled tasks and the user's buttons by the replay clock, and dispatches ticks,
// bar opens and pushed events to the running strategies, or runs an indicator after each tick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DevelopLibrary.Runtime
{
    public partial class Platform
    {
        private readonly List<EventStrategyBase> strategies = new List<EventStrategyBase>();
        private readonly List<KeyValuePair<EventStrategyBase, string>> subscriptions = new List<KeyValuePair<EventStrategyBase, string>>();

        public void AddStrategy(EventStrategyBase s) { lock (Lock) if (!strategies.Contains(s)) strategies.Add(s); }
        public void RemoveStrategy(EventStrategyBase s) { lock (Lock) strategies.Remove(s); }
        public void Subscribe(EventStrategyBase s, string symbol, bool on)
        {
            Activate(symbol);
            var e = new KeyValuePair<EventStrategyBase, string>(s, symbol);
            if (on) subscriptions.Add(e); else subscriptions.Remove(e);
        }

        /// <summary>A user's button by the replay clock: "HH:mm:ss=start|pause|resume|stop|click:TEXT".</summary>
        public class UserAction { public TimeSpan At; public string What; }

        /// <summary>Runs strategies on a contract until the end of its data, then stops them.</summary>
        public void RunStrategies(IList<EventStrategyBase> roots, string symbol, DataCycle cycle, IList<UserAction> actions, int speedMs)
        {
            foreach (var s in roots) { s.Bind(symbol, cycle); AddStrategy(s); }
            var chart = Activate(symbol);
            if (chart.LiveCount == 0) { Log("error", "no data for " + symbol); return; }
            var statusSent = new HashSet<SymbolFeed>();
            // OnStart waits for the first live tick, or for the user's start button when the run has one.
            if (actions == null || !actions.Any(a => a.What == "start")) foreach (var s in roots) s.Start();
            var signals = Signals();
            while (true)
            {
                var feed = Active.Where(f => f.Next != null).OrderBy(f => f.Next.Time).FirstOrDefault();
                if (feed == null) break;
                var tick = feed.Next;
                AdvanceClock(tick.Time, actions);
                Broker.BookByHand(Broadcast);
                while (signals.Count > 0 && signals.Peek().Key <= Clock)
                {
                    var signal = signals.Dequeue().Value;
                    Broadcast("OnTradeSignalReceived", s => s.OnTradeSignalReceived(signal));
                }
                lock (Lock)
                {
                    feed.Replayed++;
                    // The tick goes into every series first, so OnStart reading one does not hide a bar open.
                    var ticked = strategies.Where(s => ((CommonDataProvider)s.DataProvider).Feed == feed).ToList();
                    var opens = ticked.Select(s => ((CommonDataProvider)s.DataProvider).Sync()).ToList();
                    foreach (var s in ticked) s.TickArrived();
                    Drain();
                    if (statusSent.Add(feed)) Status(feed, EnumInstrumentStatusType.Continous);
                    // The trading channel's push of a tick comes before the tick's OnTick.
                    foreach (var sub in subscriptions.Where(x => x.Value == feed.Symbol).ToList())
                        Dispatch("OnTradeMarketData", () => sub.Key.OnTradeMarketData(tick.Copy()));
                    for (int i = 0; i < ticked.Count; i++)
                    {
                        var s = ticked[i];
                        if (s.State != StrategyState.Running) continue;
                        bool opened = opens[i];
                        var td = tick.Copy();
                        if (opened) Dispatch("OnBarOpen", () => { if (s.State == StrategyState.Running) s.OnBarOpen(td); });
                        Dispatch("OnTick", () => { if (s.State == StrategyState.Running) s.OnTick(td); });
                    }
                    Broker.OnTick(feed.Symbol);
                    if (feed.Next == null) Status(feed, EnumInstrumentStatusType.Closed);
                    Drain();
                }
                Pump(speedMs);
            }
            lock (Lock)
            {
                foreach (var s in strategies.ToList()) s.Stop();
                Drain();
            }
            CloseForms();
        }

        private void Broadcast(string name, Action<EventStrategyBase> callback)
        {
            foreach (var s in strategies.ToList()) if (s.State != StrategyState.Stopped) Dispatch(name, () => callback(s));
        }

        private void Status(SymbolFeed feed, EnumInstrumentStatusType status)
        {
            var ins = Instrument(feed.Symbol);
            var st = new InstrumentStatus
            {
                ExchangeID = ins.ExchangeID.ToString(), ExchangeInstID = feed.Symbol, InstrumentID = feed.Symbol, InstStatus = status,
                EnterTime = Clock.ToString("HH:mm:ss"), EnterReason = status == EnumInstrumentStatusType.Continous ? "自动切换" : "收盘"
            };
            Broadcast("OnInstrumentStatusChanged", s => s.OnInstrumentStatusChanged(st));
        }

        /// <summary>signals.csv (time,MainAccount,InstrumentID,OffsetFlag,Direction,Price,Volume) in time order.</summary>
        private Queue<KeyValuePair<DateTime, TradeSignal>> Signals()
        {
            return new Queue<KeyValuePair<DateTime, TradeSignal>>(Csv("signals.csv").Select(r => new KeyValuePair<DateTime, TradeSignal>(
                DateTime.Parse(r[0], System.Globalization.CultureInfo.InvariantCulture), new TradeSignal
                {
                    MainAccount = r[1], InstrumentID = r[2], OffsetFlag = (EnumOffsetFlagType)Enum.Parse(typeof(EnumOffsetFlagType), r[3], true),
                    Direction = (EnumDirectionType)Enum.Parse(typeof(EnumDirectionType), r[4], true), Price = Num(r[5]), Volume = int.Parse(r[6])
                })).OrderBy(x => x.Key));
        }

        /// <summary>
        /// Moves the clock to a tick's time. [StrategyTask] methods (of running strategies or not) and the user's
        /// buttons whose time it passes run in time order, the clock at their time; the clock starts at the first tick.
        /// </summary>
        private void AdvanceClock(DateTime to, IList<UserAction> actions)
        {
            DateTime from = Clock == default(DateTime) ? to.AddTicks(-1) : Clock;
            var due = new List<KeyValuePair<DateTime, Action>>();
            for (var day = from.Date; day <= to.Date; day = day.AddDays(1))
            {
                foreach (var s in strategies.ToList())
                    foreach (var m in s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var task = m.GetCustomAttribute<StrategyTaskAttribute>();
                        if (task != null && task.Time != null) due.Add(new KeyValuePair<DateTime, Action>(day + TimeSpan.Parse(task.Time), () => Dispatch(m.Name, () => m.Invoke(s, null))));
                    }
                foreach (var a in actions ?? new UserAction[0]) due.Add(new KeyValuePair<DateTime, Action>(day + a.At, () => Press(a.What)));
            }
            foreach (var e in due.Where(x => x.Key > from && x.Key <= to).OrderBy(x => x.Key))
            {
                Clock = e.Key;
                e.Value();
            }
            Clock = to;
        }

        /// <summary>The user's button: start, pause, resume or stop every strategy, or click a window's button.</summary>
        private void Press(string what)
        {
            if (what.StartsWith("click:")) { Log("user", what); Click(what.Substring(6)); return; }
            lock (Lock)
            {
                Log("user", what);
                foreach (var s in strategies.ToList())
                    Dispatch(what, () => { if (what == "start") s.Start(); else if (what == "pause") s.Pause(); else if (what == "resume") s.Resume(); else s.Stop(); });
            }
        }

        /// <summary>
        /// Runs an indicator after each live tick of the chart's contract; returns its last outputs.
        /// The chart holds the contract's earlier trading days as bars of its cycle before the live ones.
        /// </summary>
        public IndicatorPackage RunIndicator(IndicatorBase indicator, string symbol, DataCycle cycle, int speedMs)
        {
            var dp = Provider(symbol, cycle);
            dp.LoadHisData(DataPath, cycle, int.MaxValue);
            var chart = dp.Feed;
            if (chart.LiveCount == 0) Log("error", "no data for " + symbol);
            IndicatorPackage last = null;
            while (chart.Next != null)
            {
                // Other contracts' ticks of the same time go first, so each run sees them.
                var feed = Active.Where(f => f.Next != null).OrderBy(f => f.Next.Time).ThenBy(f => f == chart).First();
                AdvanceClock(feed.Next.Time, null);
                lock (Lock)
                {
                    feed.Replayed++;
                    if (feed == chart) Dispatch("Run", () => last = indicator.Run(dp));
                    Broker.OnTick(feed.Symbol);
                    Drain();
                }
                if (speedMs > 0) Thread.Sleep(speedMs);
            }
            return last;
        }
    }
}
