/*
 * Checks on every tick whether the futures account fetched in OnStart has a fixed user ID and
 * whether the trading day is before a fixed cutoff. It prints an expiry message or a wrong-account
 * message when a check fails, and otherwise does nothing.
 */
using DevelopLibrary.DevelopAPI;
using System;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// DevelopAPI.TRADEDAY返回的是交易日期(交易日)，而不是电脑客户端所设的系统日期。
    /// 在回测运行下，回测日期就是交易日；运行日期，是上一个交易日的日期。
    /// </summary>
    public class 限制策略使用 : EventStrategyBase
    {
        FuturesAccount fa = null;


        public override void OnStart()
        {
            // OnTick reads fa without a null check, so it depends on OnStart having set it first.
            fa =  GetFuturesAccount();
        }

        public override void OnTick(TickData td)
        {
            DateTime dt =new DateTime(2014, 10, 1);
            if (fa.UserID=="123456")
            {
                if (TRADEDAY<dt)
                {
                }
                else
                {
                    PrintLine("策略过期!");
                }
            }
            else
            {
                PrintLine("账号不对!");
            }
        }
    }
}
