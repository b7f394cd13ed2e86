/*
 * A do-nothing strategy skeleton built on EventStrategyBase: it declares one user parameter and a
 * task marked to run at 10:00:00, and overrides the lifecycle (start, pause, resume, stop), market
 * data, order, fill, cancel, error, instrument status and signal callbacks. Every one of these
 * bodies is empty, so running the class sends no orders and keeps no state. Strategy logic goes
 * into whichever callbacks need it.
 */
using DevelopLibrary.Framework;
using DevelopLibrary.Indicator;
using DevelopLibrary.Database;
using DevelopLibrary.Global;
using DevelopLibrary.TradingEngine;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.GUIControl;
using DevelopLibrary.Messenger;
using DevelopLibrary.Optimizer;
using System.Windows.Forms;
using MathNet.Numerics.Statistics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.RootFinding;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.Statistics.Mcmc;

namespace DemoStrategy
{
    /// <summary>
    /// Qty defaults to 1 lot, and its Parameter attribute carries a display name, description and
    /// category. No member here reads it yet.
    /// </summary>
    public class 空策略模板 : EventStrategyBase
    {
        //用户参数
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        private int Qty = 1;

        //定时任务
        [StrategyTask(Time = "10:00:00")]
        private void MyTask()
        {
        }

        //策略启动事件回调
        public override void OnStart()
        {

        }

        //策略暂停事件回调
        public override void OnPause()
        {

        }

        //策略恢复事件回调
        public override void OnResume()
        {

        }

        //策略停止事件回调
        public override void OnStop()
        {

        }

        //策略下单行情事件回调
        public override void OnTick(TickData td)
        {

        }

        //开仓Bar行情事件回调
        public override void OnBarOpen(TickData td)
        {

        }

        //报单被拒绝事件回调
        public override void OnOrderRejected(Order order)
        {

        }

        //报单已收到事件回调 
        public override void OnOrderReturn(Order order)
        {

        }

        //交易成交事件回调 开仓
        public override void OnTrade(Trade trade)
        {

        }

        //交易成交事件回调 平仓
        public override void OnPosition(Trade trade)
        {

        }

        //撤单成功
        public override void OnCancelOrderSucceeded(Order order)
        {

        }

        //撤单失败
        public override void OnCancelOrderFailed(Order order)
        {

        }

        //错误报告
        public override void OnError(int MsgID, string Msg)
        {

        }

        //交易状态更新事件回调
        public override void OnInstrumentStatusChanged(InstrumentStatus instStatus)
        {

        }

        //交易信号接收事件
        public override void OnTradeSignalReceived(TradeSignal tradeSignal)
        {

        }

        //行情接收事件
        public override void OnTradeMarketData(TickData td)
        {

        }
    }
}
