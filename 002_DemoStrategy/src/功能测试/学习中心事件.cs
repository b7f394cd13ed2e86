/*
 * Prints the main account, offset flag, direction, price and volume of each received trade signal,
 * one per line, and then the main account again at the end.
 */
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 学习中心事件 : EventStrategyBase
    {

        public override void OnTradeSignalReceived(TradeSignal tradeSignal)
        {
            PrintLine(tradeSignal.MainAccount);
            PrintLine(tradeSignal.OffsetFlag.ToString());
            PrintLine(tradeSignal.Direction.ToString());
            PrintLine(tradeSignal.Price.ToString());
            PrintLine(tradeSignal.Volume.ToString());
            PrintLine(tradeSignal.MainAccount);
        }
    }
}
