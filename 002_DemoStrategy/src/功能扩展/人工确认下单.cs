/*
 * Places one speculative limit buy of Qty lots at the best ask, but only on the tick where the
 * close series holds exactly five values and only if the user confirms a dialog. Every other
 * handler is empty.
 */
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 发出下单前，提示用户确定,这个功能主要是用于开发调试，避免计算器轮空导致的下单问题
    /// </summary>
    public class 人工确认下单 : EventStrategyBase
    {
        [Parameter(Display = "下单量", Description = "每次下单的手数", Category = "参数")]
        int Qty = 1;

        public override void OnStart()
        {
        }
        public override void OnResume()
        {
        }
        public override void OnStop()
        {
        }

        public override void OnOrderRejected(Order order)
        {
        }
        public override void OnOrderReturn(Order order)
        {
        }
        public override void OnTick(TickData td)
        {
            // Exact equality limits the prompt to the tick at which C has five values, rather than
            // raising it on every later tick.
            if (C.Length == 5)
            {
                if (ShowConfirmDialog("是否要开仓"))
                {
                    // Buys Qty lots at the best ask only after the user confirms in the dialog.
                    OpenBuy(ASKPRICE(1).LASTVALUE, Qty, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
                }
            }
        }
    }
}
