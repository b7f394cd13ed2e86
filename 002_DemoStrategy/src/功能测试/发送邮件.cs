/*
 * Emails a notice at start, buys one lot at one tick above the last close on the tenth tick, and
 * emails a fixed message on every trade.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 发送邮件 : EventStrategyBase
    {
        int clc = 0;
        public override void OnStart()
        {
            SendMail("trader@mail.example", "策略开始启动", "开始交易");
        }

        public override void OnTick(TickData td)
        {
            clc++;

            if (clc == 10)
                OpenBuy(C.LAST + INSTRUMENT.PriceTick, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
        }
        public override void OnTrade(Trade trade)
        {
            // The subject and body are fixed text and do not read any field of the trade.
            SendMail("trader@mail.example", "策略成功交易", "IF1404成交了1手");
        }
    }
}
