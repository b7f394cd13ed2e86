/*
 * On every 101st tick, prints the account's available funds, then each position in the current
 * symbol with its direction and total lots.
 */
using System.Collections.Generic;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class Tick采样查询账户 : EventStrategyBase
	{
        int clc = 0;

        public override void OnTick()
        {
            this.clc++;
            if (clc > 100)
            {
                FuturesAccount fa = GetFuturesAccount();
                Print("可用资金:" + fa.Available);
                // Resetting to 0 means the next report comes 101 ticks later.
                clc = 0;

                List<Position> posList = GetPositionList(SYMBOL);
                foreach (Position pos in posList)
                {
                    // Total lots are yesterday's position plus today's.
                    Print("持仓" + pos.InstrumentID + pos.PosiDirection + ":" + (pos.YdPosition + pos.TodayPosition) + "手");
                }          
            } 
        }
	}
}
