/*
 * Subscribes to trade-side market data for SYMBOL once the instrument's status becomes continuous
 * trading. Each update from OnTradeMarketData and from OnTick is then printed with the quote's
 * trading day, update time and milliseconds beside the strategy's Now. This lets the arrival times
 * of the two feeds be compared line by line.
 */
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 考虑开盘时刻的快速行情通知，现将该策略加载到运行窗口中,点击按钮显示计算器界面
    /// 再点击开启计算器--》这样如果是9:00开盘，模拟环境中将比系统的OnTick早得到开盘推送的最新行情
    /// </summary>
    public class 快速获得开盘行情 : EventStrategyBase
    {
        public override void OnInstrumentStatusChanged(InstrumentStatus instStatus)
        {
            if (instStatus.InstStatus == EnumInstrumentStatusType.Continous)
            {
                SubTradeMarketData(SYMBOL);
            }
        }
        public override void OnTradeMarketData(TickData td)
        {
            PrintLine(SYMBOL+"："+"OnTradeMarketData:" + td.LastPrice+",行情时间："+td.TradingDay+" "+td.UpdateTime+"."
                +td.UpdateMillisec+",本地时间："+Now.ToString("yyyyMMdd HH:mm:ss.fff"));
        }
        public override void OnTick(TickData td)
        {
            PrintLine(SYMBOL + "：" + "OnTick:" + td.LastPrice + ",行情时间：" + td.TradingDay + " " + td.UpdateTime + "."
                + td.UpdateMillisec + ",本地时间：" + Now.ToString("yyyyMMdd HH:mm:ss.fff"));
        }
    }
}
