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

        /// <summary>A user's button by the replay clock: "HH:mm:ss=pause|resume|stop".</summary>
        public class UserAction { public TimeSpan At; public string What; public bool Done; }

        /// <summary>Runs strategies on a contract until the end of its data, then stops them.</summary>
        public void RunStrategies(IList<EventStrategyBase> roots, string symbol, DataCycle cycle, IList<UserAction> actions, int speedMs)
        {
            foreach (var s in roots) { s.Bind(symbol, cycle); AddStrategy(s); }
            var chart = Activate(symbol);
            if (chart.LiveCount == 0) { Log("error", "no data for " + symbol); return; }
            var statusSent = new HashSet<SymbolFeed>();
            bool started = false;
            foreach (var sig in Csv("signals.csv")) { }
            var signals = Csv("signals.csv").Select(r => new { At = DateTime.Parse(r[0]), Row = r }).OrderBy(x => x.At).ToList();
            while (true)
            {
                var feed = Active.Where(f => f.Next != null).OrderBy(f => f.Next.Time).FirstOrDefault();
                if (feed == null) break;
                var tick = feed.Next;
                AdvanceClock(tick.Time, actions);
                foreach (var sg in signals.Where(x => x.At <= Clock).ToList())
                {
                    signals.Remove(sg);
                    var r = sg.Row;
                    var signal = new TradeSignal
                    {
                        MainAccount = r[1], InstrumentID = r[2], OffsetFlag = (EnumOffsetFlagType)Enum.Parse(typeof(EnumOffsetFlagType), r[3]),
                        Direction = (EnumDirectionType)Enum.Parse(typeof(EnumDirectionType), r[4]), Price = Num(r[5]), Volume = int.Parse(r[6])
                    };
                    Broadcast("OnTradeSignalReceived", s => s.OnTradeSignalReceived(signal));
                }
                lock (Lock)
                {
                    feed.Replayed++;
                    if (statusSent.Add(feed)) Status(feed, EnumInstrumentStatusType.Continous);
                    if (!started && feed == chart)
                    {
                        started = true;
                        foreach (var s in roots) s.Start();
                    }
                    Drain();
                    foreach (var s in strategies.ToList())
                    {
                        var p = (CommonDataProvider)s.DataProvider;
                        if (p.Feed != feed || s.State != StrategyState.Running) continue;
                        bool opened = p.Sync();
                        var td = tick.Copy();
                        if (opened) Dispatch("OnBarOpen", () => { if (s.State == StrategyState.Running) s.OnBarOpen(td); });
                        Dispatch("OnTick", () => { if (s.State == StrategyState.Running) s.OnTick(td); });
                    }
                    foreach (var sub in subscriptions.Where(x => x.Value == feed.Symbol).ToList())
                        Dispatch("OnTradeMarketData", () => sub.Key.OnTradeMarketData(tick.Copy()));
                    Broker.OnTick(feed.Symbol);
                    if (feed.Next == null) Status(feed, EnumInstrumentStatusType.Closed);
                    Drain();
                }
                if (speedMs > 0) Thread.Sleep(speedMs);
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

        /// <summary>Moves the clock, running [StrategyTask] methods and the user's buttons whose time it passes.</summary>
        private void AdvanceClock(DateTime to, IList<UserAction> actions)
        {
            DateTime from = Clock;
            Clock = to;
            foreach (var s in strategies.ToList())
                foreach (var m in s.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var task = m.GetCustomAttribute<StrategyTaskAttribute>();
                    if (task == null || task.Time == null) continue;
                    var at = to.Date + TimeSpan.Parse(task.Time);
                    if (at <= to && (at > from || from == default(DateTime)) && (from != default(DateTime) || at == to))
                        Dispatch(m.Name, () => m.Invoke(s, null));
                    else if (from != default(DateTime) && from.Date != to.Date && at <= to) Dispatch(m.Name, () => m.Invoke(s, null));
                }
            if (actions == null) return;
            foreach (var a in actions.Where(x => !x.Done && to.TimeOfDay >= x.At))
            {
                a.Done = true;
                Log("user", a.What);
                foreach (var s in strategies.ToList())
                    lock (Lock)
                    {
                        if (a.What == "pause") s.Pause(); else if (a.What == "resume") s.Resume(); else s.Stop();
                        Drain();
                    }
            }
        }

        /// <summary>Runs an indicator after each live tick of the chart's contract; returns its last outputs.</summary>
        public IndicatorPackage RunIndicator(IndicatorBase indicator, string symbol, DataCycle cycle, int speedMs)
        {
            var dp = Provider(symbol, cycle);
            var chart = dp.Feed;
            IndicatorPackage last = null;
            while (chart.Next != null)
            {
                var feed = Active.Where(f => f.Next != null).OrderBy(f => f.Next.Time).First();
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
