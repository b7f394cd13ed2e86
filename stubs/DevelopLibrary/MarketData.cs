// Stand-in for the platform's market data: recorded tick files (FuturesDataTrans format), bars of
// any cycle built from the ticks, and the data providers that serve them as series.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;

namespace DevelopLibrary.DataClient
{
    /// <summary>One tick as stored in a .TICK1 file; the field names are the file's column names.</summary>
    public class FuturesData
    {
        public string TradeDay = "", UpdateTime = "";
        public int UpdateMillisec;
        public double CLOSE, ADJCLOSE, OPEN, HIGH, LOW, OPENPRICE, AVERAGEPRICE, HIGHESTPRICE, LOWESTPRICE;
        public double PRECLOSEPRICE, PRESETTLEMENTPRICE, UPPERLIMITPRICE, LOWERLIMITPRICE;
        public double BIDPRICE1, ASKPRICE1;
        public int BIDVOL1, ASKVOL1, VOLUME;
        public double OPENINTEREST, PREOPENINTEREST, PREDELTA, CURRDELTA;
    }

    /// <summary>Reads and writes tick files: CSV with a header naming the FuturesData fields.</summary>
    public static class FuturesDataTrans
    {
        private static readonly FieldInfo[] fields = typeof(FuturesData).GetFields();

        public static void WriteFuturesData(string path, List<FuturesData> data)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            using (var w = new StreamWriter(path))
            {
                w.WriteLine(string.Join(",", fields.Select(f => f.Name)));
                foreach (var d in data)
                    w.WriteLine(string.Join(",", fields.Select(f => Convert.ToString(f.GetValue(d), CultureInfo.InvariantCulture))));
            }
        }

        public static List<FuturesData> ReadFuturesData(string path)
        {
            var lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
            var header = lines[0].Split(',').Select(h => h.Trim()).ToArray();
            var cols = header.Select(h => fields.FirstOrDefault(f => f.Name.Equals(h, StringComparison.OrdinalIgnoreCase))).ToArray();
            bool hasBid = cols.Any(c => c != null && c.Name == "BIDPRICE1"), hasAsk = cols.Any(c => c != null && c.Name == "ASKPRICE1");
            var list = new List<FuturesData>();
            foreach (var line in lines.Skip(1))
            {
                var cells = line.Split(',');
                var d = new FuturesData();
                for (int i = 0; i < cols.Length && i < cells.Length; i++)
                    if (cols[i] != null && cells[i].Trim().Length > 0)
                        cols[i].SetValue(d, Convert.ChangeType(cells[i].Trim(), cols[i].FieldType, CultureInfo.InvariantCulture));
                if (!hasBid) d.BIDPRICE1 = d.CLOSE;
                if (!hasAsk) d.ASKPRICE1 = d.CLOSE;
                list.Add(d);
            }
            return list;
        }

        internal static TickData ToTick(string symbol, FuturesData d)
        {
            var time = DateTime.ParseExact(d.TradeDay, "yyyyMMdd", CultureInfo.InvariantCulture)
                .Add(TimeSpan.Parse(d.UpdateTime, CultureInfo.InvariantCulture)).AddMilliseconds(d.UpdateMillisec);
            return new TickData
            {
                InstrumentID = symbol, TradingDay = d.TradeDay, UpdateTime = d.UpdateTime, UpdateMillisec = d.UpdateMillisec, Time = time,
                LastPrice = d.CLOSE, Open = d.OPEN, High = d.HIGH, Low = d.LOW, OpenPrice = d.OPENPRICE, AveragePrice = d.AVERAGEPRICE,
                HighestPrice = d.HIGHESTPRICE, LowestPrice = d.LOWESTPRICE, PreClosePrice = d.PRECLOSEPRICE,
                PreSettlementPrice = d.PRESETTLEMENTPRICE, UpperLimitPrice = d.UPPERLIMITPRICE, LowerLimitPrice = d.LOWERLIMITPRICE,
                BidPrice1 = d.BIDPRICE1, AskPrice1 = d.ASKPRICE1, BidVolume1 = d.BIDVOL1, AskVolume1 = d.ASKVOL1, Volume = d.VOLUME,
                OpenInterest = d.OPENINTEREST, PreOpenInterest = d.PREOPENINTEREST, PreDelta = d.PREDELTA, CurrDelta = d.CURRDELTA
            };
        }
    }
}

namespace DevelopLibrary.DevelopAPI
{
    public class DataCycle
    {
        public DataCycle() : this(EnumDataCycle.Tick, 1) { }
        public DataCycle(EnumDataCycle cycleBase, int repeat) { CycleBase = cycleBase; Repeat = repeat; }
        public EnumDataCycle CycleBase { get; set; }
        public int Repeat { get; set; }
        public override string ToString() { return CycleName(CycleBase) + Repeat; }
        public override bool Equals(object obj) { var o = obj as DataCycle; return o != null && o.CycleBase == CycleBase && o.Repeat == Repeat; }
        public override int GetHashCode() { return (int)CycleBase * 1000 + Repeat; }
        public DataCycle Copy() { return new DataCycle(CycleBase, Repeat); }

        private static string CycleName(EnumDataCycle c)
        {
            switch (c) { case EnumDataCycle.Tick: return "Tick"; case EnumDataCycle.Second: return "Second"; case EnumDataCycle.Minute: return "Minute"; case EnumDataCycle.Day: return "Day"; default: return "BarK"; }
        }

        /// <summary>Parses "tick1", "TICK1", "minute5", "second10", "day1", "bark5".</summary>
        public static DataCycle Parse(string text)
        {
            string s = text.Trim();
            int i = s.Length;
            while (i > 0 && char.IsDigit(s[i - 1])) i--;
            int repeat = i < s.Length ? int.Parse(s.Substring(i)) : 1;
            string name = s.Substring(0, i).ToLowerInvariant();
            foreach (EnumDataCycle c in Enum.GetValues(typeof(EnumDataCycle)))
                if (CycleName(c).ToLowerInvariant() == name) return new DataCycle(c, repeat);
            throw new ArgumentException("unknown cycle: " + text);
        }
    }

    /// <summary>The platform's global settings and tables.</summary>
    public static class Global
    {
        /// <summary>The history folder (Host option --data).</summary>
        public static string DataPath = "";
        /// <summary>Contracts: 合约, 产品代码, 交易所, 是否自定义 (futures rows).</summary>
        public static DataTable dtInstruments = new DataTable();
        /// <summary>Stocks: the same columns, rows of the SSE/SZSE exchanges.</summary>
        public static DataTable dtStocks = new DataTable();
    }
}

namespace DevelopLibrary.DataProvider
{
    public interface IDataProvider
    {
        double[] this[string field] { get; }
        DataManager DataManager { get; }
        DataCycle DataCycle { get; set; }
    }

    /// <summary>Gives the data provider of any contract, in the chart's cycle.</summary>
    public class DataManager
    {
        private readonly Func<string, IDataProvider> lookup;
        public DataManager(Func<string, IDataProvider> lookup) { this.lookup = lookup; }
        public IDataProvider this[string contractCode] { get { return lookup(contractCode); } }
    }

    /// <summary>One bar built from ticks; Last is its newest tick.</summary>
    public class Bar
    {
        public DateTime Start;
        public double Open, High, Low, Close, Vol;
        public TickData Last;
        internal long Key;
    }

    /// <summary>
    /// Series of one contract in one cycle: history bars (when loaded) followed by the bars of the
    /// live ticks replayed so far.
    /// </summary>
    public class CommonDataProvider : IDataProvider
    {
        private readonly SymbolFeed feed;
        private DataCycle cycle;
        private List<Bar> history = new List<Bar>();
        private readonly List<Bar> live = new List<Bar>();
        private int consumed;
        private string hisPath;
        private int hisCount;
        private int version;
        private int cacheVersion = -1;
        private readonly Dictionary<string, double[]> cache = new Dictionary<string, double[]>();

        public CommonDataProvider(SymbolFeed feed, DataCycle cycle) { this.feed = feed; this.cycle = cycle.Copy(); }

        public string Symbol { get { return feed.Symbol; } }
        public SymbolFeed Feed { get { return feed; } }
        /// <summary>Other contracts' providers, in this provider's cycle.</summary>
        public DataManager DataManager { get { return new DataManager(code => Platform.Current.Provider(code, cycle)); } }
        public DataCycle DataCycle
        {
            get { return cycle; }
            set
            {
                cycle = value.Copy();
                live.Clear(); consumed = 0; version++;
                if (hisPath != null) history = BuildHistory();
            }
        }

        /// <summary>Loads at most count history bars (the ticks before the live day) from path.</summary>
        public void LoadHisData(string path, DataCycle cycle, int count)
        {
            if (!Equals(cycle, this.cycle)) DataCycle = cycle;
            hisPath = path; hisCount = count;
            history = BuildHistory();
            version++;
        }

        /// <summary>A provider of the same contract in another cycle, with history loaded as here.</summary>
        public CommonDataProvider WithCycle(DataCycle other)
        {
            var p = new CommonDataProvider(feed, other);
            if (hisPath != null) p.LoadHisData(hisPath, other, hisCount);
            return p;
        }

        public void UnLoadHisData() { hisPath = null; history = new List<Bar>(); version++; }

        private List<Bar> BuildHistory()
        {
            var f = Platform.Current.Feed(Symbol, hisPath);
            var bars = BuildBars(f.Ticks.Take(f.LiveStart), cycle);
            return bars.Skip(Math.Max(0, bars.Count - hisCount)).ToList();
        }

        /// <summary>All bars: history then live, brought up to the replay clock.</summary>
        public List<Bar> Bars
        {
            get
            {
                Sync();
                var all = new List<Bar>(history.Count + live.Count);
                all.AddRange(history); all.AddRange(live);
                return all;
            }
        }

        public int HistoryCount { get { return history.Count; } }

        /// <summary>Appends the live ticks replayed since the last call; true when a new bar opened.</summary>
        public bool Sync()
        {
            bool opened = false;
            while (consumed < feed.Replayed)
            {
                var t = feed.Ticks[feed.LiveStart + consumed];
                opened |= Add(live, t, consumed, cycle);
                consumed++; version++;
            }
            return opened;
        }

        public double[] this[string field]
        {
            get
            {
                Sync();
                if (cacheVersion != version) { cache.Clear(); cacheVersion = version; }
                double[] r;
                if (!cache.TryGetValue(field, out r))
                {
                    Func<Bar, double> get = Field(field);
                    r = new double[history.Count + live.Count];
                    for (int i = 0; i < history.Count; i++) r[i] = get(history[i]);
                    for (int i = 0; i < live.Count; i++) r[history.Count + i] = get(live[i]);
                    cache[field] = r;
                }
                return r;
            }
        }

        private static Func<Bar, double> Field(string field)
        {
            switch (field.ToUpperInvariant())
            {
                case "DATE": case "OLEDATE": return b => b.Start.ToOADate();
                case "DAY": return b => b.Start.Day;
                case "OPEN": return b => b.Open;
                case "HIGH": return b => b.High;
                case "LOW": return b => b.Low;
                case "CLOSE": return b => b.Close;
                case "VOL": case "VOLUME": return b => b.Vol;
                case "OPENINTEREST": return b => b.Last.OpenInterest;
                case "ASKPRICE1": return b => b.Last.AskPrice1;
                case "BIDPRICE1": return b => b.Last.BidPrice1;
                case "ASKVOL1": return b => b.Last.AskVolume1;
                case "BIDVOL1": return b => b.Last.BidVolume1;
                case "PRECLOSEPRICE": return b => b.Last.PreClosePrice;
                case "PRESETTLEMENTPRICE": return b => b.Last.PreSettlementPrice;
                case "UPPERLIMITPRICE": return b => b.Last.UpperLimitPrice;
                case "LOWERLIMITPRICE": return b => b.Last.LowerLimitPrice;
                default: throw new ArgumentException("unknown data field: " + field);
            }
        }

        public static List<Bar> BuildBars(IEnumerable<TickData> ticks, DataCycle cycle)
        {
            var bars = new List<Bar>();
            int i = 0;
            foreach (var t in ticks) Add(bars, t, i++, cycle);
            return bars;
        }

        /// <summary>Adds one tick to a bar list; index counts the ticks of the list. True when it opens a bar.</summary>
        private static bool Add(List<Bar> bars, TickData t, int index, DataCycle cycle)
        {
            int n = Math.Max(1, cycle.Repeat);
            DateTime start; long key;
            switch (cycle.CycleBase)
            {
                case EnumDataCycle.Second:
                    key = (long)Math.Floor(t.Time.TimeOfDay.TotalSeconds / n); start = t.Time.Date.AddSeconds(key * n); key += t.Time.Date.Ticks; break;
                case EnumDataCycle.Minute:
                    key = (long)Math.Floor(t.Time.TimeOfDay.TotalMinutes / n); start = t.Time.Date.AddMinutes(key * n); key += t.Time.Date.Ticks; break;
                case EnumDataCycle.Day:
                    key = t.Time.Date.Ticks / TimeSpan.TicksPerDay / n; start = t.Time.Date; break;
                default:
                    key = index / n; start = bars.Count > 0 && bars[bars.Count - 1].Key == key ? bars[bars.Count - 1].Start : t.Time; break;
            }
            var last = bars.Count > 0 ? bars[bars.Count - 1] : null;
            if (last != null && last.Key == key)
            {
                last.High = Math.Max(last.High, t.LastPrice); last.Low = Math.Min(last.Low, t.LastPrice);
                last.Close = t.LastPrice; last.Vol += t.Volume; last.Last = t;
                return false;
            }
            bars.Add(new Bar { Key = key, Start = start, Open = t.LastPrice, High = t.LastPrice, Low = t.LastPrice, Close = t.LastPrice, Vol = t.Volume, Last = t });
            return true;
        }
    }
}
