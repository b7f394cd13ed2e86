// Stand-in for the platform SDK's event strategy: callbacks (older and newer forms), life cycle,
// timers, quotes and clocks, queries, and the platform services, which print what they were asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevelopLibrary.DataProvider;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;

namespace DevelopLibrary.DevelopAPI
{
    public enum StrategyState { Stopped, Running, Paused }

    public partial class EventStrategyBase : IndicatorBase
    {
        private CommonDataProvider provider;
        private Timer timer;
        public StrategyState State { get; private set; }
        public readonly List<string> ORDER_KEY_LIST = new List<string>();

        // ---- callbacks: every tick runs OnTick(TickData), whose default runs the older OnTick() ----
        public virtual void OnStart() { }
        public virtual void OnStop() { }
        public virtual void OnPause() { }
        public virtual void OnResume() { }
        public virtual void OnTick() { }
        public virtual void OnTick(TickData td) { OnTick(); }
        public virtual void OnBarOpen() { }
        public virtual void OnBarOpen(TickData td) { OnBarOpen(); }
        public virtual void OnOrderRejected(Order order) { }
        public virtual void OnOrderReturn(Order order) { }
        public virtual void OnTrade(Trade trade) { }
        public virtual void OnPosition(Trade trade) { }
        public virtual void OnCancelOrderSucceeded(Order order) { }
        public virtual void OnCancelOrderFailed(Order order) { }
        public virtual void OnError(int MsgID, string Msg) { }
        public virtual void OnInstrumentStatusChanged(InstrumentStatus status) { }
        public virtual void OnTradeSignalReceived(TradeSignal signal) { }
        public virtual void OnTradeMarketData(TickData td) { }
        public virtual void OnTimer(object state) { }
        public virtual void OnFuturesAccount(FuturesAccount account) { }
        public virtual void OnSecurityAccount(SecurityAccount account) { }

        /// <summary>
        /// The older SDK's Print printed a whole line: a class written against it (one that overrides
        /// OnTick() or OnBarOpen() without arguments) gets a line per call; the newer Print does not end it.
        /// </summary>
        public new void Print(object text)
        {
            if (olderForm == null)
                olderForm = GetType().GetMethods().Any(m => (m.Name == "OnTick" || m.Name == "OnBarOpen")
                    && m.GetParameters().Length == 0 && m.DeclaringType != typeof(EventStrategyBase));
            if (olderForm == true) PrintLine(text); else base.Print(text);
        }
        private bool? olderForm;

        // ---- binding to a contract ------------------------------------------------------------
        /// <summary>Binds the strategy to a contract and cycle; its series follow that contract's replay.</summary>
        public void Bind(string symbol, DataCycle cycle)
        {
            provider = Platform.Current.Provider(symbol, cycle);
        }
        public override IDataProvider DataProvider { get { return provider; } set { provider = (CommonDataProvider)value; } }
        public DataCycle DataCycle { get { return provider.DataCycle; } set { provider.DataCycle = value; } }

        // ---- life cycle -----------------------------------------------------------------------
        private bool startPending;
        /// <summary>Runs OnStart, or, while the contract has no live tick yet, once its first one is in the series.</summary>
        public void Start()
        {
            if (State != StrategyState.Stopped || startPending) return;
            if (provider.Feed.Replayed == 0) { startPending = true; return; }
            State = StrategyState.Running;
            Platform.Current.Post("OnStart", OnStart);
        }
        /// <summary>The replay put a live tick of the contract in the series.</summary>
        internal void TickArrived() { if (startPending) { startPending = false; Start(); } }
        public void Stop()
        {
            startPending = false;
            if (State == StrategyState.Stopped) return;
            State = StrategyState.Stopped;
            StopTimer();
            Platform.Current.Post("OnStop", OnStop);
        }
        public void Pause()
        {
            if (State != StrategyState.Running) return;
            State = StrategyState.Paused;
            Platform.Current.Post("OnPause", OnPause);
        }
        public void Resume()
        {
            if (State != StrategyState.Paused) return;
            State = StrategyState.Running;
            Platform.Current.Post("OnResume", OnResume);
        }
        /// <summary>Blocks the caller.</summary>
        public void Wait(int ms) { Thread.Sleep(ms); }

        // ---- timers: real time, one a strategy, callbacks one at a time with the others ---------
        public void StartTimer(int ms) { StartTimer(ms, null); }
        public void StartTimer(int ms, object state) { SetTimer("OnTimer", ms, s => OnTimer(state)); }
        public void StarTimer(int ms, TimerCallback callback) { SetTimer(callback.Method.Name, ms, callback); }
        private void SetTimer(string name, int ms, TimerCallback callback)
        {
            StopTimer();
            var platform = Platform.Current;
            platform.Log("timer", name + " every " + ms + " ms");
            Timer t = null;
            t = new Timer(s => platform.Dispatch(name, () => { if (timer == t) callback(s); }), null, ms, ms);
            timer = t;
        }
        public void StopTimer()
        {
            if (timer == null) return;
            timer.Dispose(); timer = null;
            Platform.Current.Log("timer", "stopped");
        }

        // ---- clocks ---------------------------------------------------------------------------
        public DateTime SERVERTIME { get { return Platform.Current.Clock; } }
        public DateTime Now { get { return Platform.Current.Clock; } }
        public int Year { get { return Now.Year; } }
        public int Month { get { return Now.Month; } }
        public int Day { get { return Now.Day; } }
        public DateTime TRADEDAY { get { var t = provider.Feed.Current; return t == null ? Now.Date : t.Time.Date; } }
        public double LASTDOUBLEDATE { get { return DATE.LAST; } }

        // ---- contract data --------------------------------------------------------------------
        public Instrument INSTRUMENT { get { return Platform.Current.Instrument(SYMBOL); } }
        public Instrument GetInstrument(string symbol) { return Platform.Current.Instrument(symbol); }
        private TickData Last { get { return provider.Feed.Current ?? new TickData(); } }
        public double PRECLOSEPRICE { get { return Last.PreClosePrice; } }
        public double UPPERLIMITPRICE { get { return Last.UpperLimitPrice; } }
        public TickData GetLastTickData() { return Last.Copy(); }
        /// <summary>The i-th live tick of the day (0 is the first).</summary>
        public TickData GetTickData(int index) { return provider.Feed.Ticks[provider.Feed.LiveStart + index].Copy(); }

        /// <summary>Loads all history of the strategy's cycle before the live bars.</summary>
        public void LoadHisData() { provider.LoadHisData(Global.DataPath, provider.DataCycle, int.MaxValue); }
        public EnumMergeHisDataStatus LoadHisData(EnumDataCycle cycle, int repeat)
        {
            provider.LoadHisData(Global.DataPath, new DataCycle(cycle, repeat), int.MaxValue);
            return provider.HistoryCount > 0 ? EnumMergeHisDataStatus.Success : EnumMergeHisDataStatus.NoData;
        }
        public void UnLoadHisData() { provider.UnLoadHisData(); }

        // ---- orders and queries -----------------------------------------------------------------
        private Broker Broker { get { return Platform.Current.Broker; } }
        public int Buy(double price, int volume) { return OpenBuy(price, volume); }
        public int Buy(double price, int volume, string symbol) { return OpenBuy(price, volume, symbol); }
        public int Sell(double price, int volume, string symbol) { return CloseSell(price, volume, symbol); }
        public void CancelOrder(Order order) { Broker.Cancel(order); }
        public void CancelFuturesOrder(string key) { var o = Broker.Orders.FirstOrDefault(x => x.Key == key); if (o != null) Broker.Cancel(o); }
        public void CancelAllOrders(string symbol) { Broker.CancelAll(symbol); }
        public void CancelAllFuturesOrders(string symbol) { Broker.CancelAll(symbol); }
        /// <summary>Closes the position on side dir with a stop-loss and a take-profit price (NaN p2 is unused).</summary>
        public void SetTakeProfitStopLoss(string symbol, EnumDirectionType dir, double stopLoss, int stopVolume, double p2, double takeProfit, int profitVolume, string s)
        {
            Broker.SetTakeProfitStopLoss(symbol, dir, stopLoss, stopVolume, takeProfit, profitVolume, this);
        }

        public List<Position> GetPositionList(string symbol) { return Broker.Positions(x => x.InstrumentID == symbol); }
        public List<Position> GetPositionList(EnumDirectionType dir)
        {
            var side = dir == EnumDirectionType.Buy ? EnumPosiDirectionType.Buy : EnumPosiDirectionType.Sell;
            return Broker.Positions(x => x.PosiDirection == side);
        }
        public List<Position> GetAllPositionList() { return Broker.Positions(x => true); }
        public List<FuturesPositionDetail> GetFuturesPositionDetailList(string symbol) { return Broker.Details(symbol); }
        public List<Trade> GetTradeList(string symbol) { return Broker.Trades.Where(t => t.InstrumentID == symbol).ToList(); }
        public List<Order> GetOrderList(string symbol) { return Broker.OrderList(symbol, null); }
        public List<Order> GetOrderList(EnumOrderStatusType status) { return Broker.OrderList(null, status); }
        public List<Order> GetOrderList(string symbol, EnumOrderStatusType status) { return Broker.OrderList(symbol, status); }
        public List<Order> GetAllOrderList() { return Broker.OrderList(null, null); }
        public List<Order> GetUnAllTradedOrderList(string symbol) { return Broker.OrderList(symbol, EnumOrderStatusType.未成交); }
        public Order GetOrderByRequestID(int requestId) { return Broker.Orders.FirstOrDefault(o => o.RequestID == requestId); }
        public Order GetOrderByOrderSysID(string orderSysID) { return Broker.Orders.FirstOrDefault(o => o.OrderSysID == orderSysID); }
    }
}
