/*
 * On the first tick this sends one FAK buy at the ask-1 price. When an opening fill arrives, it
 * sends a FAK close-sell and then a FAK open-sell at the bid-1 price, which reverses the position.
 * Rejected orders are printed with their status message, so the log shows why a reversing order
 * failed.
 */
using DevelopLibrary.Database;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using DevelopLibrary.Framework;
using DevelopLibrary.Global;
using DevelopLibrary.GUIControl;
using DevelopLibrary.Indicator;
using DevelopLibrary.Messenger;
using DevelopLibrary.Optimizer;
using DevelopLibrary.TradingEngine;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.RootFinding;
using MathNet.Numerics.Statistics;
using MathNet.Numerics.Statistics.Mcmc;
using System;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;



namespace DemoStrategy.策略范例
{
    public class 反手保证金不足 : EventStrategyBase
    {
        int OpenCount = 0;//开仓计数器
        int TrdN = 0;//开仓成交计数器
        public override void OnTick(TickData td)
        {
            // OpenCount goes 0 to 1 on the first tick, so this block runs once only.
            if (OpenCount < 1)
            {
                double p1 = this.ASKPRICE(1).LASTVALUE;//最新卖1价
                OpenCount += 1;
                this.PrintLine("*************");
                this.PrintLine("首次开仓信号激进打单，提交限价单委托，OpenCount="+ OpenCount);//测试
                this.OpenBuy(p1, 1, EnumOrderType.FAK);
                // Bar index for the time 10 minutes before server time, formatted as "yyyyMMdd
                // HH:mm:ss.fff". The bounds check keeps C from being read with -1 or an index past
                // its end.
                DateTime t2 = this.SERVERTIME.AddMinutes(-10);
                int nTimeBar = this.DATE2BAR(t2.ToString("yyyyMMdd HH:mm:ss.fff"));
                if (nTimeBar > -1 && nTimeBar < this.C.Length)
                {
                    double timePrice = this.C[nTimeBar];
                    
                }
            }                    
        }
        

        public override void OnTrade(Trade trade)
        {
            //看成交回报  
            this.PrintLine($"成交回报触发:{trade.OffsetFlag}{trade.Direction}{trade.Volume}手{trade.InstrumentID}");//测试
            if (trade.OffsetFlag == EnumOffsetFlagType.Open)
            {//开仓
                // OpenCount stays 1 after the first tick, so this test passes for every later
                // opening fill, including fills of the OpenSell sent below.
                if (OpenCount <= 1)
                {
                    // TrdN adds up opening volume, for example 1 per one-lot fill.
                    TrdN += trade.Volume;
                    double p1 = this.BIDPRICE(1).LASTVALUE;//最新买1价
                    this.PrintLine("*************");
                    this.PrintLine("发现开仓成交，成交手="+ trade.Volume + ",立刻平仓！!");//测试                
                    // The close is always 1 lot, whatever trade.Volume was.
                    this.CloseSell(p1, 1, EnumOrderType.FAK);
                    this.PrintLine("同时反手开仓");//测试
                    this.OpenSell(p1, 1, EnumOrderType.FAK);
                }

            }
        }

        public override void OnOrderRejected(Order order)
        {
            //检查是否有保证金不足
            this.PrintLine($"委托被拒绝:{order.OffsetFlag}{order.OrderDirection}{order.VolumeTotalOriginal}手{order.InstrumentID},委托拒绝原因:{order.StatusMsg}");//测试
           
        }  

    }
}
