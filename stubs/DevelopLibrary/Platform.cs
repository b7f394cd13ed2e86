// Stand-in for the platform's runtime: recorded market data, the replay clock, the callback
// dispatcher (one callback at a time) and the tagged output of what it does for the plug-ins.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DevelopLibrary.DataClient;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DevelopLibrary.Runtime
{
    /// <summary>The recorded ticks of one contract; the last trading day is replayed live.</summary>
    public class SymbolFeed
    {
        public string Symbol;
        public List<TickData> Ticks = new List<TickData>();
        /// <summary>Index of the first live tick.</summary>
        public int LiveStart;
        /// <summary>Live ticks replayed so far.</summary>
        public int Replayed;
        public int LiveCount { get { return Ticks.Count - LiveStart; } }
        public TickData Next { get { return Replayed < LiveCount ? Ticks[LiveStart + Replayed] : null; } }
        /// <summary>The newest replayed tick (the last history tick before the first live one).</summary>
        public TickData Current { get { int i = LiveStart + Replayed - 1; return i >= 0 && i < Ticks.Count ? Ticks[i] : null; } }
        public IEnumerable<TickData> LiveTicks { get { return Ticks.Skip(LiveStart).Take(Replayed); } }
    }

    public partial class Platform
    {
        public static Platform Current = new Platform(".", Console.Out, Console.In);

        public readonly string DataPath;
        public readonly TextWriter Out;
        public readonly TextReader In;
        public readonly object Lock = new object();
        public DateTime Clock;
        public Broker Broker;
        private readonly Dictionary<string, SymbolFeed> feeds = new Dictionary<string, SymbolFeed>();
        /// <summary>Feeds whose live ticks take part in the replay, in registration order.</summary>
        public readonly List<SymbolFeed> Active = new List<SymbolFeed>();
        public readonly Dictionary<string, Instrument> Instruments = new Dictionary<string, Instrument>();
        public readonly List<string[]> Accounts = new List<string[]>();
        private readonly Queue<KeyValuePair<string, Action>> pending = new Queue<KeyValuePair<string, Action>>();
        private bool atLineStart = true;

        public Platform(string dataPath, TextWriter output, TextReader input)
        {
            DataPath = dataPath; Out = output; In = input;
            Broker = new Broker(this);
            LoadTables();
        }

        /// <summary>Makes a new platform over a data folder the current one.</summary>
        public static Platform Open(string dataPath, TextWriter output, TextReader input)
        {
            Current = new Platform(dataPath, output, input);
            DevelopAPI.Global.DataPath = dataPath;
            return Current;
        }

        // ---- output -------------------------------------------------------------------------
        public void Write(string text)
        {
            lock (Out) { Out.Write(text); if (text.Length > 0) atLineStart = text.EndsWith("\n"); }
        }
        /// <summary>Ends a line that a callback's Print left open, so each callback's text is its own line.</summary>
        public void EndLine()
        {
            lock (Out) if (!atLineStart) { Out.WriteLine(); atLineStart = true; }
        }
        /// <summary>One tagged line for what the platform does on the code's behalf, e.g. "[order] ...".</summary>
        public void Log(string tag, string text)
        {
            lock (Out) { if (!atLineStart) Out.WriteLine(); Out.WriteLine("[" + tag + "] " + text); atLineStart = true; }
        }

        // ---- data ---------------------------------------------------------------------------
        /// <summary>The recorded ticks of symbol under a data folder (DevelopAPI.Global.DataPath by default).</summary>
        public SymbolFeed Feed(string symbol, string path = null)
        {
            path = string.IsNullOrEmpty(path) ? DataPath : path;
            string key = Path.GetFullPath(path) + "|" + symbol;
            SymbolFeed f;
            if (feeds.TryGetValue(key, out f)) return f;
            f = new SymbolFeed { Symbol = symbol };
            string file = Path.Combine(path, "FuturesHisData", "TICK1", symbol + ".TICK1");
            if (File.Exists(file))
                f.Ticks = FuturesDataTrans.ReadFuturesData(file).Select(d => FuturesDataTrans.ToTick(symbol, d)).OrderBy(t => t.Time).ToList();
            string liveDay = f.Ticks.Count > 0 ? f.Ticks[f.Ticks.Count - 1].TradingDay : null;
            f.LiveStart = f.Ticks.FindIndex(t => t.TradingDay == liveDay);
            if (f.LiveStart < 0) f.LiveStart = 0;
            feeds[key] = f;
            return f;
        }

        /// <summary>Lets a contract's live ticks take part in the replay; those up to the clock count as replayed.</summary>
        public SymbolFeed Activate(string symbol)
        {
            var f = Feed(symbol);
            if (!Active.Contains(f))
            {
                f.Replayed = 0;
                while (f.Next != null && f.Next.Time <= Clock && Clock != default(DateTime)) f.Replayed++;
                Active.Add(f);
            }
            return f;
        }

        /// <summary>A data provider of another contract whose series follow the replay.</summary>
        public CommonDataProvider Provider(string symbol, DataCycle cycle)
        {
            return new CommonDataProvider(Activate(symbol), cycle);
        }

        public Instrument Instrument(string symbol)
        {
            Instrument i;
            return Instruments.TryGetValue(symbol, out i) ? i : new Instrument { InstrumentID = symbol, PriceTick = 1, VolumeMultiple = 1, MarginRatio = 0.1 };
        }

        /// <summary>instruments.csv: 合约,产品代码,交易所,是否自定义,PriceTick,VolumeMultiple,MarginRatio,fees...;
        /// account.csv; positions.csv: InstrumentID,PosiDirection,YdPosition,PositionCost held at login.</summary>
        private void LoadTables()
        {
            DevelopAPI.Global.dtInstruments = NewTable(); DevelopAPI.Global.dtStocks = NewTable();
            foreach (var r in Csv("instruments.csv"))
            {
                var ins = new Instrument
                {
                    InstrumentID = r[0], ProductID = r[1], ExchangeID = (EnumExchange)Enum.Parse(typeof(EnumExchange), r[2]),
                    IsCustom = bool.Parse(r[3]), PriceTick = Num(r[4]), VolumeMultiple = Num(r[5]), MarginRatio = Num(r[6]),
                    OpenRatioByVolume = Num(r[7]), OpenRatioByMoney = Num(r[8]), CloseRatioByVolume = Num(r[9]), CloseRatioByMoney = Num(r[10])
                };
                Instruments[ins.InstrumentID] = ins;
                bool stock = ins.ExchangeID == EnumExchange.SSE || ins.ExchangeID == EnumExchange.SZSE;
                (stock ? DevelopAPI.Global.dtStocks : DevelopAPI.Global.dtInstruments).Rows.Add(ins.InstrumentID, ins.ProductID, r[2], ins.IsCustom);
            }
            Accounts.AddRange(Csv("account.csv"));
            Broker.Available = Accounts.Count > 0 ? Num(Accounts[0][4]) : 1000000;
            foreach (var r in Csv("positions.csv"))
                Broker.Held(r[0], (EnumPosiDirectionType)Enum.Parse(typeof(EnumPosiDirectionType), r[1]), int.Parse(r[2]), Num(r[3]));
        }

        private static DataTable NewTable()
        {
            var t = new DataTable();
            t.Columns.Add("合约", typeof(string)); t.Columns.Add("产品代码", typeof(string));
            t.Columns.Add("交易所", typeof(string)); t.Columns.Add("是否自定义", typeof(bool));
            return t;
        }

        /// <summary>The rows of a CSV file in the data folder, header skipped; none when it is missing.</summary>
        public List<string[]> Csv(string name)
        {
            string file = Path.Combine(DataPath, name);
            if (!File.Exists(file)) return new List<string[]>();
            return File.ReadAllLines(file).Skip(1).Where(l => l.Trim().Length > 0).Select(l => l.Split(',').Select(c => c.Trim()).ToArray()).ToList();
        }

        public static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        // ---- dispatch -----------------------------------------------------------------------
        /// <summary>Runs one callback under the platform lock, then the events it caused.</summary>
        public void Dispatch(string name, Action callback)
        {
            lock (Lock)
            {
                Invoke(name, callback);
                Drain();
            }
        }

        /// <summary>Queues an event to run after the current callback.</summary>
        public void Post(string name, Action callback) { lock (Lock) pending.Enqueue(new KeyValuePair<string, Action>(name, callback)); }

        public void Drain()
        {
            lock (Lock)
                while (pending.Count > 0)
                {
                    var e = pending.Dequeue();
                    Invoke(e.Key, e.Value);
                }
        }

        private void Invoke(string name, Action callback)
        {
            try { callback(); EndLine(); }
            catch (Exception ex)
            {
                var inner = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Log("error", name + ": " + inner.GetType().Name + ": " + inner.Message);
            }
        }
    }
}
