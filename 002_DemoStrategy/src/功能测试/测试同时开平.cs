/*
 * Two identical strategies, each buying one lot at the best ask on its tenth tick and closing one
 * long lot at the best bid on its twentieth tick.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 测试同时开平1 : EventStrategyBase
    {
        int i = 0;
        public override void OnTick(TickData td)
        {
                i++;

                // Both checks test for equality while i keeps counting past 20, so each order is
                // sent only once.
                if (i == 10)
                    OpenBuy(ASKPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
                else if (i == 20)
                    CloseSell(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
        }
    }

    public class 测试同时开平2 : EventStrategyBase
    {
        int i = 0;
        public override void OnTick(TickData td)
        {
            i++;

            if (i == 10)
                OpenBuy(ASKPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
            else if (i == 20)
                CloseSell(BIDPRICE(1).LAST, 1, EnumOrderType.Market, EnumHedgeFlag.Speculation);
        }
    }

}
