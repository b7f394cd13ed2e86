/*
 * On each tick, lists the unfilled orders for SYMBOL. For each one it prints the limit price, the
 * latest close of that order's instrument and the gap between them in price ticks. Each
 * instrument's data source is created once and cached in evPools by instrument ID.
 */
using System.Collections.Generic;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 监视未成交委托的价格与合约最新价格的偏离
    /// </summary>
    public class 撤单管理 : EventStrategyBase
    {
        Dictionary<string, EventStrategyBase> evPools = new Dictionary<string,EventStrategyBase>();
        public override void OnTick(TickData td)
        {
            PrintLine("==========================");
            List<Order> olist=GetOrderList(SYMBOL, EnumOrderStatusType.未成交);
            foreach (Order item in olist)
            {
                if (evPools.ContainsKey(item.InstrumentID) == false)
                {
                    EventStrategyBase evbase = CreateSymbolData(item.InstrumentID);
                    evPools.Add(item.InstrumentID, evbase);
                }
                if (evPools.ContainsKey(item.InstrumentID) == true)
                {
                    PrintLine("合约最新价格" + C.LASTVALUE);
                    // Example: a latest price of 3502, a limit of 3500 and a PriceTick of 0.2 give
                    // a gap of 10 ticks; a positive gap means the market is above the order.
                    PrintLine("未成交委托价格为  ：  " + item.LimitPrice + "   最新价格为   " + evPools[item.InstrumentID].C.LASTVALUE+"   差为   "+(
                             (evPools[item.InstrumentID].C.LASTVALUE-item.LimitPrice)/evPools[item.InstrumentID].INSTRUMENT.PriceTick

                    ));
                }
            }
        }
    }
}
