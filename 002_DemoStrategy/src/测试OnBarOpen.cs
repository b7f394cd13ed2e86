/*
 * When a new bar opens, prints the previous bar's open, taken as REF of OPEN by 1, next to the new
 * bar's open.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 测试OnBarOpen : EventStrategyBase
	{
        public override void OnBarOpen()
        {
            double lastBarOpenPrice =IndicatorBase.REF(OPEN, 1).LASTVALUE;
            double curBarOpenPrice = OPEN.LASTVALUE;
            Print("新的Bar创建时，上一个Bar的开盘价是"+lastBarOpenPrice+",现在新创建的Bar的开盘价是"+curBarOpenPrice);
        }

        
	}
}
