/*
 * Subscribes to trade market data for IF1410 and IF1412 at start, then prints each incoming tick's
 * instrument and last price.
 */
using DevelopLibrary.DevelopAPI;


namespace DemoStrategy.功能测试
{
    public class 获取交易实时行情 : EventStrategyBase 
    {
        public override void OnStart()
        {
            SubTradeMarketData("IF1410");
            SubTradeMarketData("IF1412");
        }


        public override void OnTradeMarketData(TickData td)
        {
            // Output looks like "IF1410:2450.2", for example.
            PrintLine(td.InstrumentID + ":" + td.LastPrice);
        }


        public override void OnStop()
        {
            UnsubscribeMarketData("IF1410");
        }
        
    }
}
