// Stand-in for the exchange and broker: a plain simulated broker for futures and stocks. An order
// reaches the exchange after the tick it was sent on: from the contract's next tick it fills, whole,
// at the counter quote once that quote reaches its price (FAK/FOK that cannot are cancelled there).
// Returns, fills, rejections and cancels reach the strategy that sent the order, one callback at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DevelopLibrary.Runtime
{
    public class Broker
    {
        private class Holding
        {
            public string Symbol; public EnumPosiDirectionType Side;
            public int Today, Yd, FrozenToday, FrozenYd;
            public double Cost, Margin;
            public List<FuturesPositionDetail> Details = new List<FuturesPositionDetail>();
        }
        private class Protect { public IndicatorBase Owner; public string Symbol; public EnumDirectionType Side; public double Stop, Profit; public int StopVol, ProfitVol; }

        private readonly Platform p;
        private int nextRequest, nextSys, nextTrade;
        public readonly List<Order> Orders = new List<Order>();
        public readonly List<Trade> Trades = new List<Trade>();
        private readonly Dictionary<Order, IndicatorBase> owners = new Dictionary<Order, IndicatorBase>();
        private readonly Dictionary<Order, double> frozenMargin = new Dictionary<Order, double>();
        /// <summary>The tick an order arrived on (it meets the market from the next one), and a close's lots taken from today's.</summary>
        private readonly Dictionary<Order, TickData> arrivedOn = new Dictionary<Order, TickData>();
        private readonly Dictionary<Order, int> closesToday = new Dictionary<Order, int>();
        private readonly List<Holding> holdings = new List<Holding>();
        private readonly List<Protect> protects = new List<Protect>();
        private List<string[]> byHand;
        public double Available;

        public Broker(Platform platform) { p = platform; }

        private static bool Working(Order o)
        {
            return o.OrderStatus == EnumOrderStatusType.Unknown || o.OrderStatus == EnumOrderStatusType.NoTradeQueueing || o.OrderStatus == EnumOrderStatusType.PartTradedQueueing;
        }
        private bool Shfe(string symbol) { return p.Instrument(symbol).ExchangeID == EnumExchange.SHFE; }
        private TickData Quote(string symbol) { return p.Activate(symbol).Current; }

        // ---- orders -------------------------------------------------------------------------
        public int Place(IndicatorBase owner, string symbol, EnumDirectionType d, EnumOffsetFlagType f, double price, int volume, EnumOrderType type)
        {
            var o = new Order
            {
                RequestID = ++nextRequest, InstrumentID = symbol, OrderDirection = d, OffsetFlag = f, LimitPrice = price, OrderType = type,
                VolumeTotalOriginal = volume, OrderStatus = EnumOrderStatusType.Unknown, InsertDate = p.Clock.ToString("yyyyMMdd"),
                InsertTime = p.Clock.ToString("HH:mm:ss"), StatusMsg = "已提交"
            };
            o.OrderRef = o.RequestID.ToString(); o.Key = "K" + o.RequestID;
            lock (p.Lock) { Orders.Add(o); owners[o] = owner; }
            var es = owner as EventStrategyBase;
            if (es != null) es.ORDER_KEY_LIST.Add(o.Key);
            p.Log("order", "#" + o.RequestID + " " + symbol + " " + d + " " + f + " " + volume + "@" + price + " " + (type == EnumOrderType.LimitPrice ? "Limit" : type.ToString()));
            Return(o);
            p.Post("Accept", () => Accept(o));
            return o.RequestID;
        }

        /// <summary>Queues a callback of the order's strategy (none for an indicator's order).</summary>
        private void Emit(Order o, string name, Action<EventStrategyBase> callback)
        {
            IndicatorBase owner;
            var es = owners.TryGetValue(o, out owner) ? owner as EventStrategyBase : null;
            if (es != null) p.Post(name, () => callback(es));
        }
        /// <summary>An order return with the order as it is now.</summary>
        private void Return(Order o) { var c = o.Copy(); Emit(o, "OnOrderReturn", s => s.OnOrderReturn(c)); }

        private void Accept(Order o)
        {
            if (o.OrderStatus != EnumOrderStatusType.Unknown) return;
            var q = Quote(o.InstrumentID);
            var ins = p.Instrument(o.InstrumentID);
            string error = null;
            double margin = 0;
            if (o.VolumeTotalOriginal <= 0) error = "报单数量非法";
            else if (double.IsNaN(o.LimitPrice) || o.LimitPrice <= 0) error = "报单价格非法";
            else if (q != null && ((q.UpperLimitPrice > 0 && o.LimitPrice > q.UpperLimitPrice) || (q.LowerLimitPrice > 0 && o.LimitPrice < q.LowerLimitPrice)))
                error = "报单价格超出涨跌停板";
            else if (o.OffsetFlag == EnumOffsetFlagType.Open)
            {
                margin = o.LimitPrice * ins.VolumeMultiple * o.VolumeTotalOriginal * ins.MarginRatio;
                if (margin > Available) error = "可用资金不足";
            }
            else if (!FreezeClose(o)) error = "可平仓位不足";
            if (error != null)
            {
                o.OrderStatus = EnumOrderStatusType.Rejected; o.StatusMsg = error;
                p.Log("reject", "#" + o.RequestID + " " + error);
                var c = o.Copy();
                Emit(o, "OnOrderRejected", s => s.OnOrderRejected(c));
                Return(o);
                return;
            }
            Available -= margin; frozenMargin[o] = margin;
            o.OrderSysID = (++nextSys).ToString(); o.OrderStatus = EnumOrderStatusType.NoTradeQueueing; o.StatusMsg = "未成交";
            arrivedOn[o] = q;
            Return(o);
        }

        /// <summary>Closing lots of the position the order closes, frozen until it fills or is cancelled.</summary>
        private bool FreezeClose(Order o)
        {
            var h = Hold(o.InstrumentID, o.OrderDirection == EnumDirectionType.Buy ? EnumPosiDirectionType.Sell : EnumPosiDirectionType.Buy);
            int freeToday = h.Today - h.FrozenToday, freeYd = h.Yd - h.FrozenYd, v = o.VolumeTotalOriginal;
            // Close today takes today's lots; on SHFE a plain close (and anywhere close yesterday) only yesterday's;
            // elsewhere a plain close takes yesterday's first.
            int today = o.OffsetFlag == EnumOffsetFlagType.CloseToday ? v
                : Shfe(o.InstrumentID) || o.OffsetFlag == EnumOffsetFlagType.CloseYesterday ? 0 : Math.Max(0, v - freeYd);
            if (today > freeToday || v - today > freeYd) return false;
            h.FrozenToday += today; h.FrozenYd += v - today; closesToday[o] = today;
            return true;
        }

        private bool TryFill(Order o)
        {
            var q = Quote(o.InstrumentID);
            if (q == null || !Working(o) || o.OrderStatus == EnumOrderStatusType.Unknown) return false;
            bool buy = o.OrderDirection == EnumDirectionType.Buy;
            double counter = buy ? q.AskPrice1 : q.BidPrice1;
            if (counter <= 0 || (buy ? counter > o.LimitPrice + 1e-6 : counter < o.LimitPrice - 1e-6)) return false;  // prices such as C + PriceTick carry binary rounding
            Fill(o, counter);
            return true;
        }

        private void Fill(Order o, double price) { Fill(o, price, p.Clock); }

        private void Fill(Order o, double price, DateTime when)
        {
            Roll(when);
            var ins = p.Instrument(o.InstrumentID);
            int v = o.VolumeTotalOriginal;
            double fee = o.OffsetFlag == EnumOffsetFlagType.Open
                ? ins.OpenRatioByVolume * v + ins.OpenRatioByMoney * price * ins.VolumeMultiple * v
                : ins.CloseRatioByVolume * v + ins.CloseRatioByMoney * price * ins.VolumeMultiple * v;
            double frozen;
            if (frozenMargin.TryGetValue(o, out frozen)) { Available += frozen; frozenMargin.Remove(o); }
            Available -= fee;
            var side = o.OrderDirection == EnumDirectionType.Buy ? EnumPosiDirectionType.Buy : EnumPosiDirectionType.Sell;
            var t = new Trade
            {
                TradeID = (++nextTrade).ToString(), InstrumentID = o.InstrumentID, ExchangeID = ins.ExchangeID, OrderSysID = o.OrderSysID,
                OrderRef = o.OrderRef, Direction = o.OrderDirection, OffsetFlag = o.OffsetFlag, Price = price, Volume = v,
                TradeDate = when.ToString("yyyyMMdd"), TradeTime = when.ToString("HH:mm:ss")
            };
            if (o.OffsetFlag == EnumOffsetFlagType.Open)
            {
                var h = Hold(o.InstrumentID, side);
                double margin = price * ins.VolumeMultiple * v * ins.MarginRatio;
                h.Cost = (h.Cost * (h.Today + h.Yd) + price * v) / (h.Today + h.Yd + v);
                h.Today += v; h.Margin += margin; Available -= margin;
                h.Details.Add(new FuturesPositionDetail { InstrumentID = o.InstrumentID, Direction = o.OrderDirection, OpenDate = t.TradeDate, OpenPrice = price, Volume = v });
            }
            else
            {
                var h = Hold(o.InstrumentID, side == EnumPosiDirectionType.Buy ? EnumPosiDirectionType.Sell : EnumPosiDirectionType.Buy);
                int fromToday = closesToday[o];
                h.Today -= fromToday; h.FrozenToday -= fromToday; h.Yd -= v - fromToday; h.FrozenYd -= v - fromToday;
                double sign = h.Side == EnumPosiDirectionType.Buy ? 1 : -1;
                double released = h.Margin * v / (h.Today + h.Yd + v);
                h.Margin -= released;
                Available += released + sign * (price - h.Cost) * v * ins.VolumeMultiple;
                int yd = v - fromToday;  // lots closed from yesterday's details, the rest from today's
                foreach (var d in h.Details.Where(d => d.Volume > 0))
                {
                    bool today = d.OpenDate == t.TradeDate;
                    int n = Math.Min(today ? fromToday : yd, d.Volume);
                    d.Volume -= n; d.CloseAmount += n * price * ins.VolumeMultiple;
                    if (today) fromToday -= n; else yd -= n;
                }
                if (h.Today + h.Yd == 0) h.Cost = 0;
            }
            o.VolumeTraded = v; o.OrderStatus = EnumOrderStatusType.AllTraded; o.StatusMsg = "全部成交";
            Trades.Add(t);
            p.Log("trade", "#" + o.RequestID + " " + o.InstrumentID + " " + o.OrderDirection + " " + o.OffsetFlag + " " + v + "@" + price);
            Return(o);
            Emit(o, "OnTrade", s => s.OnTrade(t));
            Emit(o, "OnPosition", s => s.OnPosition(t));
        }

        /// <summary>Today's lots become yesterday's when the trading day changes.</summary>
        private void Roll(DateTime when)
        {
            if (day != default(DateTime) && when.Date > day)
                foreach (var h in holdings) { h.Yd += h.Today; h.Today = 0; }
            if (when.Date > day) day = when.Date;
        }
        private DateTime day;

        private Holding Hold(string symbol, EnumPosiDirectionType side)
        {
            var h = holdings.FirstOrDefault(x => x.Symbol == symbol && x.Side == side);
            if (h == null) holdings.Add(h = new Holding { Symbol = symbol, Side = side });
            return h;
        }

        /// <summary>A position the account already holds at login (yesterday's lots at an average cost).</summary>
        public void Held(string symbol, EnumPosiDirectionType side, int yd, double cost)
        {
            var h = Hold(symbol, side);
            var ins = p.Instrument(symbol);
            h.Yd = yd; h.Cost = cost; h.Margin = cost * ins.VolumeMultiple * yd * ins.MarginRatio;
        }

        /// <summary>
        /// trades.csv (time,InstrumentID,Direction,OffsetFlag,Price,Volume): trades made on the account by hand, booked
        /// when the replay clock reaches them (so those before the first live tick are on record at start, an earlier
        /// day's as yesterday's lots); the strategies running then hear them through OnTrade and OnPosition.
        /// </summary>
        public void BookByHand(Action<string, Action<EventStrategyBase>> tell)
        {
            if (byHand == null) byHand = p.Csv("trades.csv").OrderBy(r => DateTime.Parse(r[0], CultureInfo.InvariantCulture)).ToList();
            while (byHand.Count > 0 && DateTime.Parse(byHand[0][0], CultureInfo.InvariantCulture) <= p.Clock)
            {
                var r = byHand[0]; byHand.RemoveAt(0);
                var o = new Order
                {
                    RequestID = ++nextRequest, InstrumentID = r[1], OrderDirection = (EnumDirectionType)Enum.Parse(typeof(EnumDirectionType), r[2], true),
                    OffsetFlag = (EnumOffsetFlagType)Enum.Parse(typeof(EnumOffsetFlagType), r[3], true), LimitPrice = Platform.Num(r[4]),
                    VolumeTotalOriginal = int.Parse(r[5]), OrderSysID = (++nextSys).ToString(), InsertDate = p.Clock.ToString("yyyyMMdd"), InsertTime = p.Clock.ToString("HH:mm:ss")
                };
                o.OrderRef = o.RequestID.ToString(); o.Key = "K" + o.RequestID;
                if (o.OffsetFlag != EnumOffsetFlagType.Open && !FreezeClose(o)) { p.Log("reject", "by hand " + string.Join(",", r) + ": 可平仓位不足"); continue; }
                Orders.Add(o);
                Fill(o, o.LimitPrice, DateTime.Parse(r[0], CultureInfo.InvariantCulture));
                var t = Trades[Trades.Count - 1];
                tell("OnTrade", s => s.OnTrade(t));
                tell("OnPosition", s => s.OnPosition(t));
            }
            Roll(p.Clock);
        }

        /// <summary>Matches the orders of a contract that arrived before its newest tick, and its stops, against that tick.</summary>
        public void OnTick(string symbol)
        {
            Roll(p.Clock);
            var q = Quote(symbol);
            foreach (var o in Orders.Where(x => x.InstrumentID == symbol && Working(x) && arrivedOn.ContainsKey(x) && arrivedOn[x] != q).ToList())
                if (!TryFill(o) && (o.OrderType == EnumOrderType.FAK || o.OrderType == EnumOrderType.FOK)) Cancel(o, "未成交已撤单");
            foreach (var s in protects.Where(x => x.Symbol == symbol).ToList())
            {
                bool longSide = s.Side == EnumDirectionType.Buy;
                bool stop = longSide ? q.LastPrice <= s.Stop : q.LastPrice >= s.Stop;
                bool profit = longSide ? q.LastPrice >= s.Profit : q.LastPrice <= s.Profit;
                if (!stop && !profit) continue;
                protects.Remove(s);
                p.Log("order", (stop ? "stop-loss " : "take-profit ") + symbol + " at " + q.LastPrice);
                // Priced at the limit (or the touch without limits) so the close fills at the next tick's quote.
                double price = longSide ? (q.LowerLimitPrice > 0 ? q.LowerLimitPrice : q.BidPrice1) : (q.UpperLimitPrice > 0 ? q.UpperLimitPrice : q.AskPrice1);
                ClosePosition(s.Owner, symbol, s.Side, price, stop ? s.StopVol : s.ProfitVol, EnumOrderType.LimitPrice);
            }
        }

        public void SetTakeProfitStopLoss(string symbol, EnumDirectionType side, double stop, int stopVol, double profit, int profitVol, IndicatorBase owner = null)
        {
            protects.Add(new Protect { Owner = owner, Symbol = symbol, Side = side, Stop = stop, StopVol = stopVol, Profit = profit, ProfitVol = profitVol });
            p.Log("order", "stop-loss " + stop + " take-profit " + profit + " for " + symbol + " " + side);
        }

        // ---- cancels ------------------------------------------------------------------------
        public void Cancel(Order order, string message = "已撤单")
        {
            var o = Orders.FirstOrDefault(x => x.Key == order.Key) ?? order;
            if (!Working(o))
            {
                var failed = o.Copy(); failed.StatusMsg = "撤单失败:报单已成交或已撤销";
                p.Log("cancel", "#" + o.RequestID + " failed: " + o.OrderStatus);
                Emit(o, "OnCancelOrderFailed", s => s.OnCancelOrderFailed(failed));
                return;
            }
            double frozen;
            if (frozenMargin.TryGetValue(o, out frozen)) { Available += frozen; frozenMargin.Remove(o); }
            if (o.OffsetFlag != EnumOffsetFlagType.Open && o.OrderStatus != EnumOrderStatusType.Unknown) Unfreeze(o);
            o.OrderStatus = EnumOrderStatusType.Canceled; o.StatusMsg = message;
            p.Log("cancel", "#" + o.RequestID + " " + message);
            Return(o);
            var cancelled = o.Copy();
            Emit(o, "OnCancelOrderSucceeded", s => s.OnCancelOrderSucceeded(cancelled));
        }

        private void Unfreeze(Order o)
        {
            var h = Hold(o.InstrumentID, o.OrderDirection == EnumDirectionType.Buy ? EnumPosiDirectionType.Sell : EnumPosiDirectionType.Buy);
            h.FrozenToday -= closesToday[o]; h.FrozenYd -= o.VolumeTotalOriginal - closesToday[o];
        }

        public void CancelAll(string symbol)
        {
            foreach (var o in Orders.Where(x => x.InstrumentID == symbol && Working(x)).ToList()) Cancel(o);
        }

        // ---- closing helpers ----------------------------------------------------------------
        /// <summary>Closes vol lots of the position on side (Long sold, Short bought back); SHFE splits today/yesterday.</summary>
        public void ClosePosition(IndicatorBase owner, string symbol, EnumDirectionType side, double price, int vol, EnumOrderType type)
        {
            var h = Hold(symbol, side == EnumDirectionType.Buy ? EnumPosiDirectionType.Buy : EnumPosiDirectionType.Sell);
            var d = side == EnumDirectionType.Buy ? EnumDirectionType.Sell : EnumDirectionType.Buy;
            if (Shfe(symbol))
            {
                int today = Math.Min(vol, h.Today - h.FrozenToday);
                if (today > 0) Place(owner, symbol, d, EnumOffsetFlagType.CloseToday, price, today, type);
                if (vol - today > 0) Place(owner, symbol, d, EnumOffsetFlagType.Close, price, vol - today, type);
            }
            else Place(owner, symbol, d, EnumOffsetFlagType.Close, price, vol, type);
        }

        public void CloseAll(IndicatorBase owner, string symbol, EnumOrderType type)
        {
            var q = Quote(symbol);
            foreach (var h in holdings.Where(x => x.Symbol == symbol).ToList())
            {
                int free = h.Today + h.Yd - h.FrozenToday - h.FrozenYd;
                if (free <= 0 || q == null) continue;
                bool longSide = h.Side == EnumPosiDirectionType.Buy;
                ClosePosition(owner, symbol, longSide ? EnumDirectionType.Buy : EnumDirectionType.Sell, longSide ? q.BidPrice1 : q.AskPrice1, free, type);
            }
        }

        // ---- queries ------------------------------------------------------------------------
        private static Position Snapshot(Holding h)
        {
            return new Position { InstrumentID = h.Symbol, PosiDirection = h.Side, TodayPosition = h.Today, YdPosition = h.Yd, PositionCost = h.Cost };
        }
        public Position GetPosition(string symbol, EnumDirectionType dir)
        {
            return Snapshot(Hold(symbol, dir == EnumDirectionType.Buy ? EnumPosiDirectionType.Buy : EnumPosiDirectionType.Sell));
        }
        public List<Position> Positions(Func<Position, bool> filter)
        {
            return holdings.Where(h => h.Today + h.Yd > 0).Select(Snapshot).Where(filter).ToList();
        }
        public List<FuturesPositionDetail> Details(string symbol)
        {
            return holdings.Where(h => h.Symbol == symbol).SelectMany(h => h.Details).ToList();
        }
        /// <summary>Orders matching a status filter: PartTradedQueueing means any queued order, 未成交 any working one.</summary>
        public List<Order> OrderList(string symbol, EnumOrderStatusType? status)
        {
            return Orders.Where(o => (symbol == null || o.InstrumentID == symbol) && (status == null
                || (status == EnumOrderStatusType.PartTradedQueueing ? o.OrderStatus == EnumOrderStatusType.NoTradeQueueing || o.OrderStatus == status
                : status == EnumOrderStatusType.未成交 ? Working(o) : o.OrderStatus == status))).ToList();
        }
    }
}
