/*
 * Opens a chart from a layout string at start. On ticks it then marks two points on that chart:
 * text at the 100th value of C and a down arrow at the 200th.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 打开图表标识 : EventStrategyBase
	{
        public override void OnStart()
        {
            CreateChart("基础.Main#基础.MA(120)#基础.MA(240);成交量.VOLMA(60)");
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
        }

        public override void OnOrderRejected(Order order)
        {
        }

        public override void OnOrderReturn(Order order)
        {
        }

        public override void OnTick()
        {
            // Each mark is drawn only on the tick when C.Length equals 100 or 200, placed at the
            // latest time and price.
            if (C.Length == 100)
            {
                DrawText(LASTDOUBLEDATE, C.LASTVALUE, "这是第100个tick");
            }
            else if (C.Length == 200)
            {
                DrawImage(LASTDOUBLEDATE, C.LASTVALUE, DrawImageType.DownArrow);                
            }
        }
	}
}
