using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 在OnStart时启动timer，按一定的时间为周期地间隔进行某些工作。
    /// </summary>
    public class 间隔时间任务: EventStrategyBase
    {


        /// <summary>
        /// 下单量
        /// </summary>
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        int Qty = 1;

        int tradestatus = 0; //0其他，1有仓，2持平

        /// <summary>
        /// 检查仓位情况
        /// </summary>

        public void checkPositionList()
        {
            List<Position> pl = GetAllPositionList();
            // Two positions of Qty lots each counts as fully hedged (status 1); both at zero, or no
            // positions, counts as flat (status 2); anything else is status 0 and no orders are
            // sent.
            if (pl.Count == 2 && pl[0].TodayPosition == Qty && pl[1].TodayPosition == Qty)
            {
                tradestatus = 1;
            }
            else if (pl.Count == 0 || (pl.Count == 2 && pl[0].TodayPosition == 0 && pl[1].TodayPosition == 0))
            {
                tradestatus = 2; 
            }
            else 
            {
                tradestatus = 0; 
            }
        }


        public override void OnTimer(object o)
        {
            // Runs every 5000 ms: flat opens Qty long and Qty short lots, hedged closes both, and a
            // mixed state waits for the next timer.
            checkPositionList();

            //持平，开二单
            if (tradestatus == 2)
            {
                OpenBuy(BIDPRICE(1).LASTVALUE, Qty, EnumOrderType.LimitPrice,  EnumHedgeFlag.Speculation);
                OpenSell(ASKPRICE(1).LASTVALUE ,Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                // Resetting to 0 keeps the close block below from also running on the same timer
                // call.
                tradestatus = 0;
            }

            //两单齐全，平二单
            if (tradestatus == 1) 
            {
                CloseBuy(BIDPRICE(1).LASTVALUE , Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                CloseSell(ASKPRICE(1).LASTVALUE , Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
                 tradestatus= 0;
            
            }
               
         
        }

        public override void OnStart()
        {
            StartTimer(5000, null);
            // A long position is opened at start, so until a short one is added the timer sees a mixed
            // state and does nothing.
            OpenBuy(BIDPRICE(1).LASTVALUE, Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);

            //定时当前持仓，有两单，平二单，无仓（持空仓）开二单，有一单，则错误。
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
            CloseBuy(BIDPRICE(1).LASTVALUE, Qty, EnumOrderType.LimitPrice, EnumHedgeFlag.Speculation);
        }

        public override void OnOrderRejected(Order order)
        {
        }

        public override void OnOrderReturn(Order order)
        {
        }

        public override void OnTick(TickData td)
        {
            PrintLine(SYMBOL + ":" + SERVERTIME.ToString("HH:mm:ss.fff") + "->" + C.LASTVALUE);
        }
    }
}
