/*
 * On every tick, stores the server time in a public field and prints it with the latest price.
 */
using System;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class Tick时间戳 : EventStrategyBase
	{
        public DateTime TickNow;

        public override void OnTick()
        {
            TickNow = SERVERTIME;
            Print("[" + TickNow + "],当前价为：" + C.LASTVALUE.ToString());
        }
	}
}
