/*
 * Whenever an instrument's trading status changes, prints its exchange, exchange instrument code,
 * instrument code, status, entry time and entry reason, one per line.
 */
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 开收盘事件 : EventStrategyBase
    {
        int clc = 0;
        public override void OnInstrumentStatusChanged(InstrumentStatus instStatus)
        {
            PrintLine("交易所代码:" + instStatus.ExchangeID);
            PrintLine("合约在交易所的代码:" + instStatus.ExchangeInstID);
            PrintLine("合约代码:" + instStatus.InstrumentID);
            PrintLine("合约交易状态:" + instStatus.InstStatus);
            PrintLine("进入本状态时间:" + instStatus.EnterTime);
            PrintLine("进入本状态原因:" + instStatus.EnterReason);
        }
    }
}
