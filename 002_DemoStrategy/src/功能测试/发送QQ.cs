/*
 * Sends chat notices when the strategy starts, buys one lot at one tick above the last close on
 * the tenth tick, and reports each fill's instrument and volume by chat message.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 发送QQ : EventStrategyBase
    {
        int clc = 0;
        public override void OnStart()
        {
            SendQQ("策略开始启动,该信息群发", "");
            SendQQ("策略开始启动,该信息指定发送", "红璟程序化交易平台");
        }

        public override void OnTick(TickData td)
        {
            clc++;

            // The counter keeps growing past 10, so this order is sent only once.
            if (clc == 10)
                OpenBuy(C.LAST + INSTRUMENT.PriceTick, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
        }
        public override void OnTrade(Trade trade)
        {
            SendQQ(trade.InstrumentID + "成功交易" + trade.Volume + "手。", "");
        }
    }
}
