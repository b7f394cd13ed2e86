/*
 * Stops itself from inside OnTick. It prints a counter on each tick, and on the sixth tick, when
 * the counter reaches 6, it calls Stop. OnStop prints its own message when the strategy stops.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 策略内部停止 : EventStrategyBase
	{
        private int clc = 0;
        
        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
        }

        public override void OnTick()
        {
            Print("["+clc+"]");
            clc++;
            if (clc > 5)
            {
                Print("*****");
                Stop();
            }
        }
        
        public override void OnStop()
        {
            Print("触发Exit！！！");
        }
	}
}
