/*
 * Flips one lot between long and short on the colour of the current bar. A last price above the
 * bar's open goes long, one below it goes short, and an equal price does nothing. bUP and bDOWN
 * alternate so each direction fires once until the opposite signal.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
    public class 阴阳线 : EventStrategyBase
    {
        #region 全局对象区域―――――――――――――――――――――――――――――――――――――――――――――

        //定义开仓标识
        private bool bUP = true;
        private bool bDOWN = true;

        #endregion

        #region 事件驱动接口区域―――――――――――――――――――――――――――――――――――――――――――

        public override void OnStart()
        {
            CreateChart("MAIN");
        }

        public override void OnTick(TickData td)
        {
            if (C.LAST > OPEN.LAST && bUP) {
                // Both orders are priced one tick above the last price.
                CloseBuy(C.LAST + INSTRUMENT.PriceTick, 1);
                OpenBuy(C.LAST + INSTRUMENT.PriceTick, 1);
                bUP = false;
                bDOWN = true;
            }
            else if (C.LAST < OPEN.LAST && bDOWN) {
                // Mirror of the long branch, priced one tick below the last price.
                CloseSell(C.LAST - INSTRUMENT.PriceTick, 1);
                OpenSell(C.LAST - INSTRUMENT.PriceTick, 1);
                bUP = true;
                bDOWN = false;
            }
        }
        #endregion
    }
}
