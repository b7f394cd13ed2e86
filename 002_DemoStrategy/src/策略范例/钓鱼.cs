/*
 * Keeps a buy a fixed distance below the ask and a sell the same distance above the bid, and
 * closes any fill at once. The first tick records price and places both orders. When the last
 * price drifts Adjust or more from price, queued orders are cancelled, and each cancel-success
 * report re-places the same side around the new quotes. price serves as the drift reference and,
 * when zero, as the not-yet-laid marker.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;
using System.Collections.Generic;

namespace DemoStrategy.策略范例
{
    public class 钓鱼 : EventStrategyBase
    {
        /// <summary>
        /// Measured in price units: ask 3500 and distance 15 give a buy at 3485, and bid 3499 gives
        /// a sell at 3514.
        /// </summary>
        [Parameter(Display = "钓线长度", Description = "与当前价的间隔", Category = "参数")]
        private int distance = 15;

        [Parameter(Display = "手数", Description = "下单的手数", Category = "参数")]
        private int Qty = 1;

        [Parameter(Display = "撤单价位", Description = "当价格波动大于Adjust时撤单，重新开仓", Category = "参数")]
        private int Adjust = 5;

        /// <summary>
        /// OnTick subtracts one for each cancel sent; once it reaches zero, OnTick still cancels
        /// queued orders but OnCancelOrderSucceeded stops re-placing them.
        /// </summary>
        [Parameter(Display = "最大可撤单次数", Description = "用于限制不超过交易所的当天最大撤单手数", Category = "参数")]
        private int Cancel = 400;

        /// <summary>
        /// 委托价格
        /// </summary>
        private double price = 0; 
        /// <summary>
        /// 开多仓位
        /// </summary>
        private double askprice = 0;
        /// <summary>
        /// 开空仓位
        /// </summary>
        private double bidprice = 0;

        #region OnStart――――――――――――――――――――――――――――――――――――――――――――
        /// <summary>
        /// 启动事件：策略开始加载。
        /// </summary> 
        public override void OnStart()
        {
            CreateChart(""); 
        }
        #endregion

        #region OnTick＆OnTrade――――――――――――――――――――――――――――――――――――――――

        /// <summary>
        /// 报价事件：Tick数据驱动，在此实现交易主要逻辑。
        /// </summary>
        public override void OnTick(TickData td)
        {
            //在第一次OnTick时，以当前价为基准布设钓线
            if (price == 0)
            {
                price = C.LAST;
                //申请开多
                askprice = ASKPRICE(1).LAST - distance;
                OpenBuy(askprice, Qty);
                //申请开空
                bidprice = BIDPRICE(1).LAST + distance;
                OpenSell(bidprice, Qty);
            }
            else if (Math.Abs(price - C.LAST) >= Adjust)
            {
                //若最新价和布设价的差值大于设定的调整值，则撤单
                price = C.LAST;
                // Example: price 3500, Adjust 5 and last 3505 reach the threshold, price moves to
                // 3505, and every queued order of this symbol is cancelled.
                List<Order> symbolOrders = GetOrderList(SYMBOL, EnumOrderStatusType.NoTradeQueueing);
                for (int i = 0; i < symbolOrders.Count; i++)
                {
                    CancelOrder(symbolOrders[i]);
                    Cancel--;
                }
            }
        }

        public override void OnTrade(Trade trade)
        {
            // Only opening fills are handled; fills of the closing orders fall through.
            if (trade.OffsetFlag == EnumOffsetFlagType.OPEN)
            {
                if (trade.Direction == EnumDirectionType.BUY)
                {
                    // SHFE separates close-today from other closes, so today's fills use the
                    // close-today call there. The close goes out at the opposite best quote for
                    // the filled volume.
                    if (INSTRUMENT.ExchangeID == EnumExchange.SHFE)
                        CloseSellToday(BIDPRICE(1).LAST, trade.Volume);
                    else
                        CloseSell(BIDPRICE(1).LAST, trade.Volume);
                }
                else
                {
                    if (INSTRUMENT.ExchangeID == EnumExchange.SHFE)
                        CloseBuyToday(ASKPRICE(1).LAST, trade.Volume);
                    else
                        CloseBuy(ASKPRICE(1).LAST, trade.Volume);
                }
            }
        }
        #endregion

        #region OnStop―――――――――――――――――――――――――――――――――――――――――――――

        public override void OnStop()
        {
            //策略结束之前把所有的未完成的单撤掉
            List<Order> symbolOrders = GetOrderList(SYMBOL, EnumOrderStatusType.NoTradeQueueing);
            // price back to 0 marks the bait as taken in: the cancels below re-place nothing, and
            // the first tick after a new start lays the bait afresh.
            price = 0;
            // These cancels are not counted against Cancel.
            for (int i = 0; i < symbolOrders.Count; i++)
            {
                CancelOrder(symbolOrders[i]);
            }
        }
        #endregion

        #region 函数区域―――――――――――――――――――――――――――――――――――――――――――――

        /// <summary>
        /// 响应数据－撤单成功回报（实时）
        /// </summary>
        /// <param name="order">订单对象，包含的属性参考先锋API2.0使用指南</param>
        public override void OnCancelOrderSucceeded(Order order)
        {
            //撤单之后重新报单
            if (Cancel > 0 && price != 0)
            {
                // The side follows the cancelled order's direction, and the new price uses the
                // quotes current when this report arrives.
                if (order.OrderDirection == EnumDirectionType.BUY)
                {
                    //开多
                    askprice = ASKPRICE(1).LAST - distance;
                    OpenBuy(askprice, Qty);
                }
                else
                {
                    //开空
                    bidprice = BIDPRICE(1).LAST + distance;
                    OpenSell(bidprice, Qty);
                }
            }
        }

        #endregion
    }
}
