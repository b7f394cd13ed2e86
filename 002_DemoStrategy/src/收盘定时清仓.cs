/*
 * At 15:14:00 a scheduled task cancels all working orders for the symbol and then closes all its
 * positions.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 收盘定时清仓 : EventStrategyBase
	{
        [StrategyTask(Time="15:14:00")]
        private void MyTask()
        {
            CancelAllFuturesOrders(SYMBOL);
            CloseAllFuturesPositions(SYMBOL);
        }
	}
}
