// Stand-in for the platform SDK's enumerations (namespace DevelopLibrary.Enums). Several
// spellings of one value are aliases, because the samples use them all. Mono prints the alias it
// finds by binary search over the sorted names, so each preferred name sits where that lands.
namespace DevelopLibrary.Enums
{
    public enum EnumDirectionType { Long = 0, BUY = 0, DirectionLong = 0, Buy = 0, Short = 1, Sell = 1, DirectionShort = 1, SELL = 1 }
    public enum EnumPosiDirectionType { Buy = 0, Sell = 1 }
    public enum EnumOffsetFlagType { Open = 0, OPEN = 0, Close = 1, CloseToday = 2, CloseYesterday = 3 }
    public enum EnumOrderType { LimitOrder = 0, OPT_LIMITPRICE = 0, LIMIT = 0, LimitPrice = 0, Market = 1, MarketOrderThenLimit = 2, FOK = 3, FAK = 4 }
    public enum EnumHedgeFlag { SPECULATION = 0, Speculation = 0, Arbitrage = 1, Hedge = 2 }
    /// <summary>Order states. 未成交 (unfilled) is only a query filter: any order still working.</summary>
    public enum EnumOrderStatusType { Unknown = 0, NoTradeQueueing = 1, PartTradedQueueing = 2, PARTTRADEDQUEUEING = 2, AllTraded = 3, CANCELED = 4, Canceled = 4, Rejected = 5, 未成交 = 9 }
    public enum EnumDataCycle { Tick = 0, Second = 1, SECOND = 1, SecondK = 1, Minute = 2, MINUTE = 2, MinuteK = 2, Day = 3, DAY = 3, BarK = 4 }
    public enum EnumExchange { SHFE, DCE, CZCE, CFFEX, INE, SSE, SZSE }
    public enum EnumInstrumentStatusType { BeforeTrading, NoTrading, Continous, AuctionOrdering, Closed }
    public enum EnumMergeHisDataStatus { Success, NoData }
    public enum EnumTickDataType { LASTPRICE, VOLUME, BIDPRICE1, ASKPRICE1, OPENINTEREST }
    public enum EnumSoundType { Warn, Coin, Cash }
    public enum SoundType { Start, Warning, Stop }
    public enum EnumDrawImageType { Arrow, Point, roundcross, true_arrowup }
    public enum DrawImageType { DownArrow }
}

namespace DevelopLibrary.DataProvider
{
    /// <summary>How a registered indicator parameter is edited; the five-argument AddParam is Numeric.</summary>
    public enum IndicatorParamType { Numeric, String, StringType, ProdCode, Object }
}

namespace DevelopLibrary.DevelopAPI
{
    public enum FormulaRenderType { Line, Candle, Stick }
}

namespace DevelopLibrary.Finance
{
    public enum ValueTextMode { ShowValue, ShowDate }
}
