/*
 * Shows how a slow tick handler behaves: each tick prints the current time and then waits N, given
 * in ms by the parameter, so the printed times show how far apart the ticks are handled.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 测试耗时Run : EventStrategyBase
	{
        [Parameter(Display = "N", Description = "休眠ms数", Category = "参数")]
        private int N = 100;

        public override void OnStart()
        {
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
        }

      
        public override void OnTick()
        {
            Print("*" + Now.ToString());
            Wait(N);
        }

	}
}
