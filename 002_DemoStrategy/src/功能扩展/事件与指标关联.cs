/*
 * Opens one long lot on the first tick, then on stop computes 100- and 240-period moving averages
 * of the close series and stores them globally under the trading day.
 */
using System.Collections.Generic;
using DevelopLibrary.DevelopAPI;
using CustomLibrary;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 策略：数据与信号，函数与事件
    /// 首个行情到来时开多一手，策略停止时计算均线并按交易日存入全局变量
    /// </summary>
    public class 事件与指标关联 : EventStrategyBase
    {
        int i;
        List<DataArray> maList = new List<DataArray>();
        public override void OnTick(TickData td)
        {
            // Only the first tick sees zero, so one order is sent per run.
            if (i == 0)
            {
                base.OpenBuy(td.AskPrice1, 1);
                i++;
            }
        }
        public override void OnStop()
        {
            //100周期均线
            DataArray ma100 = IndicatorBase.MA(base.C, 100);
            DataArray ma240 = IndicatorBase.MA(base.C, 240);
            // A new list leaves any list stored earlier unchanged.
            maList = new List<DataArray>();
            maList.Add(ma100);
            maList.Add(ma240);

            MyGlobalValue.GV[this.TRADEDAY.ToString("yyyyMMdd")] = maList;
        }
    }
}
