/*
 * Runs the strategy body only if two checks pass on each tick. The account's user ID, read once in
 * OnStart, must equal a fixed value, and the current time must be before a fixed cutoff date.
 * Otherwise it prints an expiry message or a wrong-account message.
 */
using System;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
    public class 限制策略使用 : EventStrategyBase
	{
        private FuturesAccount fa = null;

        public override void OnStart()
        {
            // The account is fetched once here and reused on every tick.
            fa = GetFuturesAccount();
        }

        public override void OnTick()
        {
            //指定授权日期
            DateTime useDate = new DateTime(2012, 10, 1);
            //指定授权账号
            if (fa.UserID == "123456")
            {
                if (Now < useDate)
                {
                    //你的策略主代码
                }
                else
                {
                    Print("策略过期!");
                }
            }
            else
            {
                Print("账号不对!");
            }
        }
	}
}
