// Stand-in for the platform SDK's plain data classes (ticks, orders, trades, positions,
// accounts, instruments, pushed events) and attributes.
using System;
using DevelopLibrary.Enums;

namespace DevelopLibrary.DevelopAPI
{
    public class TickData
    {
        public string InstrumentID;
        public string TradingDay;
        public string UpdateTime;
        public int UpdateMillisec;
        public double LastPrice, Open, High, Low, OpenPrice, AveragePrice, HighestPrice, LowestPrice;
        public double PreClosePrice, PreSettlementPrice, UpperLimitPrice, LowerLimitPrice;
        public double BidPrice1, AskPrice1;
        public int BidVolume1, AskVolume1, Volume;
        public double OpenInterest, PreOpenInterest, PreDelta, CurrDelta;
        /// <summary>The tick's time on the replay clock.</summary>
        public DateTime Time;
        public TickData Copy() { return (TickData)MemberwiseClone(); }
    }

    public class Order
    {
        public string Key = "";
        public string InstrumentID;
        public int RequestID;
        public string OrderRef = "";
        public string OrderSysID = "";
        public EnumDirectionType OrderDirection;
        public EnumOffsetFlagType OffsetFlag;
        public EnumHedgeFlag HedgeFlag;
        public EnumOrderType OrderType;
        public double LimitPrice;
        public int VolumeTotalOriginal, VolumeTraded;
        public EnumOrderStatusType OrderStatus;
        public string StatusMsg = "";
        public string InsertDate = "", InsertTime = "";
        public Order Copy() { return (Order)MemberwiseClone(); }
        public override string ToString()
        {
            return InstrumentID + "," + OrderDirection + "," + OffsetFlag + "," + LimitPrice + "," + VolumeTotalOriginal
                + ",已成交" + VolumeTraded + "," + OrderStatus + ",单号" + OrderSysID + "," + StatusMsg;
        }
    }

    public class Trade
    {
        public string TradeID = "";
        public string InstrumentID;
        public EnumExchange ExchangeID;
        public string OrderSysID = "";
        public string OrderRef = "";
        public EnumDirectionType Direction;
        public EnumOffsetFlagType OffsetFlag;
        public double Price { get; set; }
        public int Volume;
        public string TradeDate = "", TradeTime = "";
        public override string ToString()
        {
            return InstrumentID + "," + Direction + "," + OffsetFlag + "," + Price + "," + Volume + "手,成交号" + TradeID + "," + TradeTime;
        }
    }

    public class Position
    {
        public string InstrumentID;
        public EnumPosiDirectionType PosiDirection;
        public int YdPosition, TodayPosition;
        /// <summary>Average cost per unit of the open lots.</summary>
        public double PositionCost;
    }

    public class FuturesPositionDetail
    {
        public string InstrumentID;
        public EnumDirectionType Direction;
        public string OpenDate;
        public double OpenPrice;
        public int Volume;
        public double CloseAmount;
    }

    public class FuturesAccount
    {
        public string UserID, BrokerID, InvestorID;
        public double Available;
    }

    public class SecurityAccount
    {
        public string UserID;
        public double Available;
    }

    public class FuturesInvestor
    {
        public string BrokerID, InvestorID, InvestorName;
    }

    public class MultiUserInfo
    {
        public string UserName, InvestorID, BrokerName, LoginStatus, IP;
    }

    public class Instrument
    {
        public string InstrumentID, ProductID;
        public EnumExchange ExchangeID;
        public double PriceTick = 1, VolumeMultiple = 1, MarginRatio;
        public double OpenRatioByVolume, OpenRatioByMoney, CloseRatioByVolume, CloseRatioByMoney;
        public bool IsCustom;
    }

    public class InstrumentStatus
    {
        public string ExchangeID, ExchangeInstID, InstrumentID, EnterTime, EnterReason;
        public EnumInstrumentStatusType InstStatus;
    }

    public class TradeSignal
    {
        public string MainAccount, InstrumentID;
        public EnumOffsetFlagType OffsetFlag;
        public EnumDirectionType Direction;
        public double Price;
        public int Volume;
    }

    public class BarData
    {
        public DateTime CurDateTime;
        public double Open, High, Low, Close, Volume, OpenInterest;
    }

    /// <summary>A trade line the user drew on a chart: two points, extended across the bars.</summary>
    public class LineKB
    {
        private readonly Func<DataArray> dates;
        public string Name;
        public DateTime T1, T2;
        public double Y1, Y2;
        public LineKB(Func<DataArray> dates) { this.dates = dates; }
        /// <summary>The line's value at an OLE date.</summary>
        public double ValueAt(double oleDate)
        {
            double span = (T2 - T1).TotalSeconds;
            return span == 0 ? Y1 : Y1 + (Y2 - Y1) * Math.Round((DateTime.FromOADate(oleDate) - T1).TotalSeconds, 3) / span;
        }
        public DataArray GetLineData() { return dates().Map(ValueAt); }
        public double GetLastY() { return GetLineData().LAST; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ParameterAttribute : Attribute
    {
        public string Display { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class StrategyTaskAttribute : Attribute
    {
        public StrategyTaskAttribute() { }
        public StrategyTaskAttribute(string time) { Time = time; }
        /// <summary>"HH:mm:ss" on the replay clock.</summary>
        public string Time { get; set; }
    }

    /// <summary>Stopwatch between Start and Stop; Duration in milliseconds.</summary>
    public static class HiPerfTimer
    {
        private static readonly System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
        public static void Start() { watch.Restart(); }
        public static void Stop() { watch.Stop(); }
        public static double Duration { get { return watch.Elapsed.TotalMilliseconds; } }
    }
}
