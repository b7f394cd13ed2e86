/*
 * Buys one lot at the best ask on the tenth tick, and on each fill sets stop levels 10 price units
 * below and above the fill price for the filled volume.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 止赢止损 : EventStrategyBase
    {
        int i = 0;
        public override void OnTick(TickData td)
        {
            i++;
            if (i == 10)
            {
                OpenBuy(td.AskPrice1, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
            }
            
        }
        public override void OnTrade(Trade trade)
        {
            //开仓成功后为合约设置止损点10及止赢点10
            SetTakeProfitStopLoss(SYMBOL, trade.Direction, trade.Price - 10, trade.Volume, double.NaN, trade.Price + 10, trade.Volume, "");
        }
    }
}
