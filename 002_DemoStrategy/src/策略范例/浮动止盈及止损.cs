/*
 * Trades one contract on moving-average crosses and closes each opening fill on a trailing price
 * stop or a holding-time limit. OnTrade records every opening fill in myTradeList, keyed by trade
 * ID. OnTick does three things: it cancels stale queued orders, opens 1 lot on a cross of the 120
 * and 240 averages, and walks a snapshot of the recorded fills to send closes. Fills that received
 * a close are removed at the end of the tick. Cancelled orders are resent by
 * OnCancelOrderSucceeded except while OnStop has set stopping.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using System;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI.FRAME;
using System.Collections.Concurrent;
using System.Threading; 

namespace DemoStrategy.策略范例
{
    /// <summary>
    /// 均线交叉开仓，按浮动止盈、止损及持仓时间平仓的策略范例。
    /// </summary>
    public class 浮动止盈及止损 : EventStrategyBase
    {
        #region 参数
        /// <summary>
        /// 下单滑点
        /// </summary>
        [Parameter(Display = "下单滑点", Description = "每次下单时，在对价的基础上，增加几个跳动滑点", Category = "交易参数")]
        int AdditionTimes = 0;

        /// <summary>
        /// 超时撤单
        /// </summary>
        [Parameter(Display = "超时撤单", Description = "下单之后，如果到一定的秒数还没有开仓，则撤单", Category = "交易参数")]
        int WaitOrderSecond = 99999999;

        /// <summary>
        /// 止损参数
        /// </summary>
        [Parameter(Display = "止损跳数", Description = "设与成交价之间的差额，如达到目标值，立刻止损。", Category = "止损参数")]
        int StopLossLineCount = 0;

        /// <summary>
        /// 止损时间参数
        /// </summary>
        [Parameter(Description = "成交后，等待的秒数，如超出时间还未平仓，强行通过止损条件，进入下一环节。", Category = "止损参数", Display = "强行平仓等待秒数")]
        double WaitPatientTime = 9999999;
        /// <summary>
        /// 止盈参数
        /// </summary>
        [Parameter(Display = "止嬴跳数", Description = "设与成交价之间的差额，如达到目标值，如回撤点数0，立刻止嬴；如回撤点数不为0,在达到目标值后，同时也要满足回撤点数才止嬴。", Category = "止赢参数")]
        int StopProfitLineCount = 0;
        #endregion

        /// <summary>
        /// 价格点
        /// </summary>
        private double PriceTick;

        /// <summary>
        /// 成交后的监控列表
        /// </summary>
        private ConcurrentDictionary<string, Trade> myTradeList = null;

        /// <summary>
        /// Set while stopping, so the cancels of the stop are not chased again.
        /// </summary>
        private bool stopping = false;

        public override void OnStart()
        {
            // The chart shows the same two average periods that OnTick uses for its signals.
            CreateChart("MAIN#基础.MA(120)#基础.MA(240)");
            // Every tick-count setting is multiplied by this value. For example, AdditionTimes 2
            // with a tick of 0.2 moves an order price by 0.4.
            PriceTick = INSTRUMENT.PriceTick;
            // The tracking list is created fresh on each start, so fills from an earlier run are
            // not watched.
            myTradeList = new ConcurrentDictionary<string, Trade>();
            // stopping is reset so that cancels after a restart are chased again.
            stopping = false;
        }

        public override void OnStop()
        {
            // stopping is set before cancelling so that OnCancelOrderSucceeded returns instead of
            // resending the orders being cancelled here.
            stopping = true;
            CancelAllOrders(SYMBOL);
            // Polls in 1 ms steps until no order for the symbol is left untraded, so the closing
            // orders below are not sent while earlier orders are still live.
            while (GetUnAllTradedOrderList(SYMBOL).Count > 0)
            {
                Thread.Sleep(1);
            }

            CloseAllFuturesPositions(SYMBOL,0, EnumOrderType.LimitPrice,EnumHedgeFlag.Speculation);
            PrintLine("策略结束");
        }

        public override void OnTick(TickData td)
        {
            DateTime t1 = Now;

            #region 订单超时处理部分
            // Only orders still queueing with nothing traded are candidates for the timeout.
            List<Order> orders = GetOrderList(SYMBOL, EnumOrderStatusType.NoTradeQueueing);
            foreach (var item in orders)
            {
                // Only orders whose key is in ORDER_KEY_LIST are timed out; other queued orders
                // for the symbol are left alone.
                if (ORDER_KEY_LIST.Contains(item.Key))
                {
                    DateTime insertTime = ConvertToDateTime(item.InsertDate, item.InsertTime);
                    // With WaitOrderSecond at 30, an order inserted at 10:00:00 and still queueing
                    // at 10:00:31 is cancelled, and the successful cancel then resends it. The
                    // default value is large enough that the timeout is effectively off.
                    if ((SERVERTIME - insertTime).TotalSeconds > WaitOrderSecond)
                    {
                        CancelOrder(item);
                    }
                }
                
            }
            #endregion
            // 交易信号列表
           List<string> signList = new List<string>();
           #region 开仓部分
           // Both averages are taken over the close series C, with periods 120 and 240.
           DataArray Fastline = IndicatorBase.MA(C, 120);
           DataArray Slowline = IndicatorBase.MA(C, 240);

           // crossDown swaps the arguments of crossUp, so it tests the slow line crossing the fast
           // one.
           DataArray crossUp = IndicatorBase.CROSS(Fastline, Slowline);
           DataArray crossDown = IndicatorBase.CROSS(Slowline, Fastline);

           // Only the latest point of each cross series is tested. A long open of 1 lot is priced
           // at the best ask plus AdditionTimes ticks; for example, ask 3500, tick 1 and
           // AdditionTimes 2 give 3502.
           if (crossUp.LASTDATA > 0)
           {
               PrintLine("开多单");

               //开多单
               OpenBuy(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, 1);
               
              
           }
           else if (crossDown.LASTDATA > 0)
           {
               PrintLine("开空单");
               // A short open is priced at the bid minus the slippage ticks, so it reaches through
               // the spread just as the long does.
               OpenSell(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, 1);
               
           }
           #endregion
        
           #region 平仓部分
           // The loop walks a copy, so fills that OnTrade adds during the loop do not disturb it.
           // Removals are deferred until after the loop.
           var tempTradeList = new ConcurrentDictionary<string, Trade>(myTradeList);
           DateTime begin = Now;
           foreach (var trade in tempTradeList.Values)
           {
               double curPrice = C.LASTDATA;
               // delayTime is the number of seconds from the fill's exchange date and time to the
               // current server time.
               DateTime tradeTime = ConvertToDateTime(trade.TradeDate, trade.TradeTime);
               double delayTime = (SERVERTIME - tradeTime).TotalSeconds;
               if (trade.Direction == EnumDirectionType.Buy)//看多开仓队列，止损平仓
               {
                   // The stored Trade's Price is overwritten, so it becomes a running high that
                   // the stop trails. Example with tick 1, StopProfitLineCount 5,
                   // StopLossLineCount 3 and a fill at 3500: at 3506 the reference moves to 3506,
                   // and a later price of 3502 (a drop of 4, more than 3) sends a close. At the
                   // default of 0, the reference follows every rise and any drop closes the fill.
                   if (curPrice - trade.Price > StopProfitLineCount * PriceTick)//最高价，移动窗口
                       trade.Price = curPrice;
                   //止损
                   if (trade.Price - curPrice > StopLossLineCount * PriceTick)
                   {
                       // signList keeps a fill from being closed twice in one tick, once for price
                       // and once for time.
                       if (!signList.Contains(trade.TradeID))
                       {
                           PrintLine("多单价格止损,成交价格：" + trade.Price + ",当前价格:" + curPrice);
                           signList.Add(trade.TradeID);
                           // For SHFE a long is closed with a close-today sell, because that
                           // exchange separates today's positions from older ones. Other exchanges
                           // get a plain close. The close uses the bid minus slippage and the
                           // fill's volume.
                           if (trade.ExchangeID == EnumExchange.SHFE)
                           {
                               CloseSellToday(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                           else
                           {
                               CloseSell(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                       }
                   }

                   //持仓时间
                   if (delayTime > WaitPatientTime)
                   {
                       // Once the fill has been held longer than WaitPatientTime seconds, it is
                       // closed even if the price stop has not fired.
                       if (!signList.Contains(trade.TradeID))
                       {
                           PrintLine("多单时间止损，成交时间：" + tradeTime + ",当前时间:" + SERVERTIME);
                           signList.Add(trade.TradeID);
                           if (trade.ExchangeID == EnumExchange.SHFE)
                           {
                               CloseSellToday(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                           else
                           {
                               CloseSell(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                       }
                   }

               }
               else
               {
                   //看空
                   if (trade.Price - curPrice > StopProfitLineCount * PriceTick)//最低价，移动窗口
                       trade.Price = curPrice;
                   // This mirrors the long side: the reference trails lows, and the fill is closed
                   // when price rises more than StopLossLineCount ticks above it. Example with
                   // tick 1, StopLossLineCount 3 and a reference of 3490: a price of 3494 sends a
                   // buy close.
                   if (curPrice - trade.Price > StopLossLineCount * PriceTick)
                   {
                       if (!signList.Contains(trade.TradeID))
                       {
                           PrintLine("空单价格止损,成交价格：" + trade.Price + ",当前价格:" + curPrice);
                           signList.Add(trade.TradeID);
                           if (trade.ExchangeID == EnumExchange.SHFE)
                           {
                               // Shorts are closed by buying at the ask plus slippage, with
                               // close-today for SHFE.
                               CloseBuyToday(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                           else
                           {
                               CloseBuy(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }

                           
                         
                       }
                   }

                   // The time exit for shorts works like the long one, and signList again prevents
                   // a second close in the same tick.
                   if (delayTime > WaitPatientTime)
                   {
                       if (!signList.Contains(trade.TradeID))
                       {
                           PrintLine("空单时间止损，成交时间：" + tradeTime + ",当前时间:" + SERVERTIME);
                           signList.Add(trade.TradeID);
                           if (trade.ExchangeID == EnumExchange.SHFE)
                           {
                               CloseBuyToday(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }
                           else
                           {
                               CloseBuy(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, trade.Volume, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                           }

                           
                          
                       }
                   }

              


                   
               }
           }

           // Fills that got a close this tick stop being watched on later ticks, whether or not
           // that close order fills.
           foreach (var p in signList)
           {
               Trade t = null;
               // The removed Trade is not used; TryRemove only drops the key.
               myTradeList.TryRemove(p,out t);
           }
          
           #endregion

           DateTime t2 = Now; 
        }

        public override void OnOrderRejected(Order order)
        {
            
        }
        public override void OnOrderReturn(Order order)
        {
            
        }
        public override void OnTrade(Trade trade)
        {
            // Only opening fills are tracked. TryAdd keeps the first entry if the same trade ID
            // arrives again.
            if(trade.OffsetFlag==EnumOffsetFlagType.Open)
            myTradeList.TryAdd(trade.TradeID, trade);
        }

        /// <summary>
        /// Any cancelled order, including one cancelled by the timeout above, is resent at the
        /// current opposite price with its full original volume, except while stopping. The part
        /// already filled is not subtracted.
        /// </summary>
        public override void OnCancelOrderSucceeded(Order order)
        {
            if (stopping)
                return;
            PrintLine("重新追单");
            // Open orders are resent as opens in the same direction at the opposite best price
            // plus slippage, for the order's full original volume.
            if (order.OffsetFlag == EnumOffsetFlagType.Open)
            {
                if (order.OrderDirection == EnumDirectionType.Buy)
                    OpenBuy(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, order.VolumeTotalOriginal);
                else
                    OpenSell(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, order.VolumeTotalOriginal);
            }
            else
            {
                // A buy-direction close order closes a short and a sell-direction close order
                // closes a long, so each is resent with the matching close call.
                if (order.OrderDirection == EnumDirectionType.Buy)
                {
                    // This branch reads the exchange from INSTRUMENT, while the tick loop reads it
                    // from each fill.
                    if (INSTRUMENT.ExchangeID == EnumExchange.SHFE)
                    {
                        CloseBuyToday(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, order.VolumeTotalOriginal, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                    }
                    else
                    {
                        CloseBuy(ASKPRICE(1).LASTDATA + AdditionTimes * PriceTick, order.VolumeTotalOriginal, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                    }
                }
                else
                {
                    if (INSTRUMENT.ExchangeID == EnumExchange.SHFE)
                    {
                        CloseSellToday(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, order.VolumeTotalOriginal, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                    }
                    else
                    {
                        CloseSell(BIDPRICE(1).LASTDATA - AdditionTimes * PriceTick, order.VolumeTotalOriginal, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                    }
                }
            }

        }

        public override void OnCancelOrderFailed(Order order)
        {
            // A failed cancel is only printed, so the order stays live and is not resent.
            PrintLine(order.StatusMsg);
        }

        public override void OnError(int MsgID, string Msg)
        {
            // Platform errors are printed and nothing else happens.
            PrintLine(Msg);
        }


    }
}
