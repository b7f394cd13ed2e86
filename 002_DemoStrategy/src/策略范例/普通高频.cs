/*
 * Chases a one-lot buy upward by cancelling and re-bidding. The fifth tick bids x below the best
 * ask. When an order report shows the bid queued and unfilled, OnOrderReturn cancels it and lowers
 * x, and OnCancelOrderSucceeded re-bids at the latest ask minus x while x is above -2. canCancel
 * limits this to one outstanding cancel at a time.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
    public class 普通高频 : EventStrategyBase
    {

        #region OnStart―――――――――――――――――――――――――――――――――――――――――――――
        public override void OnStart()
        {
            
        }
        #endregion
        #region OnTick――――――――――――――――――――――――――――――――――――――――――――
        int clc = 0;
        int x = 10;
        double lastPrice;
        /// <summary>
        /// Stays false from a cancel request until its success report; OnCancelOrderFailed leaves
        /// it false, so no further cancels are sent after a failure.
        /// </summary>
        private bool canCancel = true;

        public override void OnTick(TickData td)
        {
            clc++;
            lastPrice = ASKPRICE(1).LASTVALUE;
            // clc only counts ticks, so the first order goes out on the fifth tick and later ticks
            // do not repeat it.
            if (clc == 5)
            {
                OpenBuy(lastPrice - x);
                Print(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->lastPrice=" + lastPrice);
            }
        }

        #endregion

        #region OnTrade＆OnOrder―――――――――――――――――――――――――――――――――――――――

        /// <summary>
        /// 响应数据－报单委托回报
        /// </summary>
        /// <param name="order">订单对象，包含的属性参考先锋API2.0使用指南</param>
        public override void OnOrderReturn(Order order)
        {
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->" + "报单回报,状态=" + order.OrderStatus);
   
            //撤单时本地将会推送一个撤单信息，这时也会进行撤单的筛选，所以加入判定条件canCancel，只有报单未成交仍在队列中的时候才执行撤单指令
            if (order.OrderStatus == EnumOrderStatusType.NoTradeQueueing && canCancel)
            {
                canCancel = false;
                CancelOrder(order);
                PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->" + "发出撤单指令");
                // x drops when the cancel is sent, so the re-bid uses the new offset: with x=10
                // the first order is ask-10 and the next ask-9, and the order sent at x=-1 (ask+1)
                // is the last.
                x--;
            }
            //（先委托后成交以后，可能会导致撤单操作返回错误，此时其实传回的信号数据并不是撤单信号了，需细心判断）
        }

       
        #endregion

        #region 函数区域―――――――――――――――――――――――――――――――――――――――――――――


        /// <summary>
        /// 响应数据－撤单成功回报
        /// </summary>
        /// <param name="order">订单对象，包含的属性参考先锋API2.0使用指南</param>
        public override void OnCancelOrderSucceeded(Order order)
        {
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->撤单成功回报:" + order.StatusMsg);
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->x:" + x);
            //撤单重挂只在x不小于-1的时候进行
			if(x>-2)
			{
				OpenBuy(lastPrice-x);
                PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->买价:" + (lastPrice - x));
			}
            canCancel = true; //撤单之后允许再次撤单
        }

        /// <summary>
        /// 响应数据－撤单失败回报
        /// </summary>
        /// <param name="order">订单对象，包含的属性参考先锋API2.0使用指南</param>
        public override void OnCancelOrderFailed(Order order)
        {
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->撤单失败：" + order.StatusMsg);
        }

        #endregion
    }
}
