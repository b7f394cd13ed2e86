// Stand-in for the platform SDK's indicator base: parameters, the chart's series and quotes,
// orders and output. The formula functions are in Formulas.cs, FML in Fml.cs.
using System;
using System.Collections.Generic;
using DevelopLibrary.DataProvider;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;

namespace DevelopLibrary.DevelopAPI
{
    /// <summary>A parameter registered with AddParam.</summary>
    public class IndicatorParam
    {
        public string Name, Default, Min, Max, Description;
        public IndicatorParamType Type;
    }

    public partial class IndicatorBase
    {
        private readonly List<IndicatorParam> parameters = new List<IndicatorParam>();
        public IList<IndicatorParam> Params { get { return parameters; } }

        public void AddParam(string name, string defaultValue, string min, string max, string description)
        {
            AddParam(name, defaultValue, min, max, description, IndicatorParamType.Numeric);
        }
        public void AddParam(string name, string defaultValue, string min, string max, string description, IndicatorParamType type)
        {
            parameters.Add(new IndicatorParam { Name = name, Default = defaultValue, Min = min, Max = max, Description = description, Type = type });
        }

        public virtual IndicatorPackage Run(IDataProvider DP) { DataProvider = DP; return new IndicatorPackage(new DataArray[0], ""); }
        public virtual string LongName { get { return ""; } }
        public virtual string Description { get { return ""; } }

        /// <summary>The chart's data; indicators set it at the start of Run.</summary>
        public virtual IDataProvider DataProvider { get; set; }
        protected CommonDataProvider Common { get { return DataProvider as CommonDataProvider; } }

        private DataArray Series(string field) { return new DataArray(DataProvider[field]); }
        public DataArray CLOSE { get { return Series("CLOSE"); } }
        public DataArray OPEN { get { return Series("OPEN"); } }
        public DataArray HIGH { get { return Series("HIGH"); } }
        public DataArray LOW { get { return Series("LOW"); } }
        public DataArray VOL { get { return Series("VOL"); } }
        public DataArray DATE { get { return Series("DATE"); } }
        public DataArray OLEDATE { get { return Series("OLEDATE"); } }
        public DataArray DAY { get { return Series("DAY"); } }
        public DataArray C { get { return CLOSE; } }
        public DataArray O { get { return OPEN; } }
        public DataArray H { get { return HIGH; } }
        public DataArray L { get { return LOW; } }
        public DataArray V { get { return VOL; } }
        public DataArray ASKPRICE(int level) { return Series("ASKPRICE" + level); }
        public DataArray BIDPRICE(int level) { return Series("BIDPRICE" + level); }

        /// <summary>The chart's contract.</summary>
        public string SYMBOL { get { return Common.Symbol; } }
        public string CODE { get { return SYMBOL; } }
        /// <summary>Live ticks of the contract replayed so far.</summary>
        public int TICKCOUNT { get { return Common.Feed.Replayed; } }

        public void PrintLine(object text) { Platform.Current.Write(text + Environment.NewLine); }
        public void Print(object text) { Platform.Current.Write(Convert.ToString(text)); }

        // Orders: each returns the request id. Close*: CloseSell sells to close a long, CloseBuy
        // buys to close a short; *Today closes today's lots.
        private int Send(EnumDirectionType d, EnumOffsetFlagType f, double price, int volume, EnumOrderType type, string symbol)
        {
            return Platform.Current.Broker.Place(this, symbol ?? SYMBOL, d, f, price, volume, type);
        }
        public int OpenBuy(double price) { return OpenBuy(price, 1); }
        public int OpenBuy(double price, int volume) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Open, price, volume, EnumOrderType.LimitPrice, null); }
        public int OpenBuy(double price, int volume, string symbol) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Open, price, volume, EnumOrderType.LimitPrice, symbol); }
        public int OpenBuy(double price, int volume, EnumOrderType type) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Open, price, volume, type, null); }
        public int OpenBuy(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return OpenBuy(price, volume, type); }
        public int OpenSell(double price) { return OpenSell(price, 1); }
        public int OpenSell(double price, int volume) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Open, price, volume, EnumOrderType.LimitPrice, null); }
        public int OpenSell(double price, int volume, string symbol) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Open, price, volume, EnumOrderType.LimitPrice, symbol); }
        public int OpenSell(double price, int volume, EnumOrderType type) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Open, price, volume, type, null); }
        public int OpenSell(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return OpenSell(price, volume, type); }
        public int CloseBuy(double price) { return CloseBuy(price, 1); }
        public int CloseBuy(double price, int volume) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Close, price, volume, EnumOrderType.LimitPrice, null); }
        public int CloseBuy(double price, int volume, string symbol) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Close, price, volume, EnumOrderType.LimitPrice, symbol); }
        public int CloseBuy(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.Close, price, volume, type, null); }
        public int CloseSell(double price) { return CloseSell(price, 1); }
        public int CloseSell(double price, int volume) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Close, price, volume, EnumOrderType.LimitPrice, null); }
        public int CloseSell(double price, int volume, string symbol) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Close, price, volume, EnumOrderType.LimitPrice, symbol); }
        public int CloseSell(double price, int volume, EnumOrderType type) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.Close, price, volume, type, null); }
        public int CloseSell(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return CloseSell(price, volume, type); }
        public int CloseBuyToday(double price, int volume) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.CloseToday, price, volume, EnumOrderType.LimitPrice, null); }
        public int CloseBuyToday(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return Send(EnumDirectionType.Buy, EnumOffsetFlagType.CloseToday, price, volume, type, null); }
        public int CloseSellToday(double price, int volume) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.CloseToday, price, volume, EnumOrderType.LimitPrice, null); }
        public int CloseSellToday(double price, int volume, EnumOrderType type, EnumHedgeFlag hedge) { return Send(EnumDirectionType.Sell, EnumOffsetFlagType.CloseToday, price, volume, type, null); }

        /// <summary>Closes vol lots of the position on side dir (Long is sold at price, Short bought back).</summary>
        public void CloseFuturesPositions(string symbol, EnumDirectionType dir, double price, int vol)
        {
            CloseFuturesPositions(symbol, dir, price, vol, 0, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
        }
        /// <summary>As above, today's and yesterday's lots alike (SHFE orders are split).</summary>
        public void CloseFuturesPositions(string symbol, EnumDirectionType dir, double price, int vol, double unused, EnumOrderType type, EnumHedgeFlag hedge)
        {
            Platform.Current.Broker.ClosePosition(this, symbol, dir, price, vol, type);
        }
        /// <summary>Closes every position in symbol at the counter quote.</summary>
        public void CloseAllFuturesPositions(string symbol) { CloseAllFuturesPositions(symbol, 0, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation); }
        public void CloseAllFuturesPositions(string symbol, double unused, EnumOrderType type, EnumHedgeFlag hedge)
        {
            Platform.Current.Broker.CloseAll(this, symbol, type);
        }

        /// <summary>The account's position in symbol on one side; a zero position when flat.</summary>
        public Position GetPosition(string symbol, EnumDirectionType dir) { return Platform.Current.Broker.GetPosition(symbol, dir); }
    }
}
