/*
 * Shows the event callbacks of a strategy in use. Scheduled tasks start and stop it at fixed clock
 * times. OnStart opens a chart and a 500 ms timer that prints order statuses, and OnPause and
 * OnResume stop and restart that timer. OnTick asks the user before opening on a moving-average
 * cross and draws marks at the 100th and 200th tick. OnStop cancels orders, waits 200 ms, then
 * closes positions. The remaining callbacks print what the platform passes them.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy
{
    /// <summary>
    /// 策略范例。
    /// </summary>
    public class 范例 : EventStrategyBase
    {
        /// <summary>
        /// 下单量
        /// </summary>
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        int Qty = 1;

        FuturesAccount fa = null;

        [StrategyTask(Time = "14:08:00")]
        private void MyTask1()
        {
            // After starting, the task scans DAY backward to the last point where the day value
            // changes. LastTradeDay then holds Length minus that index, or Length if no change is
            // found. Example: DAY values 1,1,2,2,2 have Length 5; the scan stops at i=2, giving
            // 5-2=3.
            Start();
            //获取上个交易日的开始时间索引值
            int LastTradeDay = this.DAY.Length;
            int i = this.DAY.Length - 1;
            // The loop stops at i=1 so that DAY[i-1] stays in range. With fewer than two points it
            // does not run.
            while (i > 0)
            {
                if (DAY[i] != DAY[i - 1])
                {
                    LastTradeDay = this.DAY.Length - i;
                    break;
                }
                i--;
            }
        }

        [StrategyTask(Time = "15:00:00")]
        private void MyTask2()
        {
            // Stop at this time ends the run that MyTask1 started.
            Stop();
        }

        public override void OnStart()
        {
            PrintLine("合约：" + INSTRUMENT.ExchangeID);

            CreateChart("基础.Main#EMA(120);VOLMA(6)");

            fa = GetFuturesAccount();
            // fa is checked before use, so a missing account only skips the print.
            if (fa != null) PrintLine("初始资金" + fa.Available);

            //策略启动后，开启定时器，定时输出委托状态。
            StartTimer(500, null);
        }

        public override void OnPause()
        {
            // Stopping the timer on pause halts the order-status printing. OnResume restarts it
            // with the same 500 ms period.
            StopTimer();
            PlaySound(EnumSoundType.Warn);
        }

        public override void OnResume()
        {
            StartTimer(500, null);
            PrintLine("又开始运行了!");
        }

        public override void OnStop()
        {
            CancelAllOrders(SYMBOL);
            // The fixed 200 ms wait gives the cancels time to be processed before positions are
            // closed. Unlike a polling loop, it does not confirm that they went through.
            Wait(200);
            CloseAllFuturesPositions(SYMBOL,0, EnumOrderType.LimitPrice,EnumHedgeFlag.Speculation);
           
            fa = GetFuturesAccount();
            if (fa != null) PrintLine(fa.Available);
            PrintLine("策略结束");
        }


        public override void OnTick(TickData td)
        {
            //2 开仓
            DataArray crossUp = CROSS(MA(C, 120), MA(C, 240));
            // The symbol, server time and last close are printed on every tick.
            PrintLine(SYMBOL + ":" + SERVERTIME.ToString("HH:mm:ss.fff") + ":" + C.LASTVALUE);
            // Each tick with a cross opens a confirmation dialog, and an order for Qty lots is placed
            // only if the user accepts it.
            if (crossUp.LASTVALUE > 0)
            {
                if (ShowConfirmDialog("是否要开仓"))
                {
                    OpenBuy(ASKPRICE(1).LASTVALUE, Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                }
            }

            //3 画图
            if (C.Length == 100)    //第100个tick画一个图标
                DrawImage(LASTDOUBLEDATE, C.LASTVALUE, EnumDrawImageType.Arrow);

            // Both drawings test for exact equality, so each mark is drawn at most once, when the
            // series holds exactly that many points.
            if (C.Length == 200)    //第200个tick显示一段文字
                DrawText(LASTDOUBLEDATE, C.LASTVALUE, "这是第200个tick");

        }

        public override void OnBarOpen(TickData td)
        {
            PrintLine("OnBarOpen");

            PrintLine(C.LASTVALUE);

            //引用前1个bar的数据
            PrintLine(REF(C, 1).LASTVALUE);
            // REF with offset 1 reads the previous bar, so the open, high and low printed here
            // belong to the bar that just closed.
            PrintLine(REF(O, 1).LASTVALUE);
            PrintLine(REF(H, 1).LASTVALUE);
            PrintLine(REF(L, 1).LASTVALUE);
        }

        public override void OnOrderRejected(Order order)
        {
            PrintLine(order.StatusMsg);
        }
        public override void OnOrderReturn(Order order)
        {
           
            // Comparing original volume with traded volume on each return shows how much of the
            // order has filled so far.
            PrintLine(order.VolumeTotalOriginal);
            PrintLine(order.VolumeTraded);
        }
        public override void OnTrade(Trade trade)
        {
         
            PrintLine(trade.Volume);
            PrintLine(trade.Price);
        }
        public override void OnPosition(Trade trade)
        {
         
            PrintLine(trade.Volume);
            PrintLine(trade.Price);
        }
        public override void OnCancelOrderSucceeded(Order order)
        {
            PrintLine(order.StatusMsg);
        }
        public override void OnCancelOrderFailed(Order order)
        {
            PrintLine(order.StatusMsg);
        }

        public override void OnError(int MsgID, string Msg)
        {
            PrintLine(Msg);
        }


        /// <summary>
        /// 交易所推送合约交易状态的实时通知
        /// </summary>
        /// <param name="instStatus"></param>
        public override void OnInstrumentStatusChanged(InstrumentStatus instStatus)
        {
            // Each field of the exchange's status notice is printed on its own line.
            PrintLine("交易所代码:" + instStatus.ExchangeID);
            PrintLine("合约在交易所的代码:" + instStatus.ExchangeInstID);
            PrintLine("合约代码:" + instStatus.InstrumentID);
            PrintLine("合约交易状态:" + instStatus.InstStatus);
            PrintLine("进入本状态时间:" + instStatus.EnterTime);
            PrintLine("进入本状态原因:" + instStatus.EnterReason);
        }

        /// <summary>
        /// 接收到信号源策略传过来的信号。
        /// </summary>
        /// <param name="tradeSignal"></param>
        public override void OnTradeSignalReceived(TradeSignal tradeSignal)
        {
            // The signal's account, offset, direction, price and volume are printed as received;
            // nothing is traded from them.
            PrintLine(tradeSignal.MainAccount);
            PrintLine(tradeSignal.OffsetFlag.ToString());
            PrintLine(tradeSignal.Direction.ToString());
            PrintLine(tradeSignal.Price.ToString());
            PrintLine(tradeSignal.Volume.ToString());
            PrintLine(tradeSignal.MainAccount);
        }

        public override void OnTradeMarketData(TickData td)
        {
            PrintLine(td.Volume);
        }

        public override void OnTimer(object o)
        {
            // On each 500 ms timer tick, the status message of every order for the symbol is
            // printed.
            List<Order> orderList = GetOrderList(SYMBOL);
            for (int i = 0; i < orderList.Count; i++)
            {
                PrintLine(orderList[i].StatusMsg);
            }
        }



        #region 资金改变时返回


        /// <summary>
        /// 期货资金信息。
        /// </summary>
        /// <param name="FA"></param>
        public override void OnFuturesAccount(FuturesAccount FA)
        {
            // The futures account push reports available funds each time they change.
            PrintLine("可用资金：" + FA.Available);
        }


        /// <summary>
        /// 证券资金信息
        /// </summary>
        /// <param name="SA"></param>
        public override void OnSecurityAccount(SecurityAccount SA)
        {
            // Security accounts get their own callback, which prints the same available-funds
            // line.
            PrintLine("可用资金：" + SA.Available);
        
        }
        #endregion
    }
}
