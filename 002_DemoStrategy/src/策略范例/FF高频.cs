/*
 * Walks a single one-lot FOK buy up toward the ask. On the fifth tick it bids x below the best
 * ask; each successful-cancel report lowers x by one and re-bids at the latest ask minus x while x
 * stays above -2. With x starting at 10, bids go ask-10, ask-9, and so on up to ask+1, then stop.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
	/// <summary>
	/// 股指期货高频示例
	/// </summary>
	public class FF高频 : EventStrategyBase
	{
		#region OnStart―――――――――――――――――――――――――――――――――――――――――――――
		public override void OnStart()
		{
			
		}
		#endregion

		#region OnTick――――――――――――――――――――――――――――――――――――――――――――
		int clc = 0;
		int x=10;
        double lastPrice;
       

		public override void OnTick(TickData td)
		{
            clc++;
            // Refreshed on every tick, so re-bids use the newest ask rather than the one seen when
            // the first order went out.
            lastPrice = ASKPRICE(1).LASTVALUE;
			if(clc==5)
			{			
				OpenBuy(lastPrice - x, 1, EnumOrderType.FOK, EnumHedgeFlag.Speculation);
				Print(System.DateTime.Now.ToString("HH:mm:ss.fff")+"->lastPrice=" +lastPrice);
			}

		}
		#endregion

        public override void OnCancelOrderSucceeded(Order order)
        {
            // Lowered before the check, so the first re-bid after x=10 is at ask-9.
            x--;
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->撤单成功回报:" + order.StatusMsg);
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff")+"->x:"+x);
            if (x >-2) { 
				OpenBuy(lastPrice - x, 1, EnumOrderType.FOK, EnumHedgeFlag.Speculation);
                PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff")+ "->买价:"+(lastPrice - x));
                
                
            }
            
        }

        public override void OnCancelOrderFailed(Order order)
        {
           
            PrintLine(System.DateTime.Now.ToString("HH:mm:ss.fff") + "->撤单失败：" + order.StatusMsg);
            
        }


    }
}
