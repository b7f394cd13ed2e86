using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 清仓是止损等风险控制中的一个重要指标。
    /// CloseAllFuturesPositions方法可以实现使用指定的模式清仓的功能。
    /// </summary>
    public class 清仓 : EventStrategyBase
    {

        public override void OnStart()
        {
            // Positions are closed only if the user confirms the warning.
            if (ShowConfirmDialog("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试"))
            {
                PrintLine("开始清仓");
                // Closes all futures positions of SYMBOL with limit orders.
                CloseAllFuturesPositions(SYMBOL, 0, EnumOrderType.OPT_LIMITPRICE, EnumHedgeFlag.SPECULATION);
            }
        }
    }
}
