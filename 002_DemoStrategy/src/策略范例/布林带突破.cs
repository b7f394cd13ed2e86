/*
 * Trades one lot of a futures contract on band breakouts. Each tick it builds a 26-period moving
 * average of the close plus and minus one 26-period standard deviation. A close above the upper
 * band reverses into a long, and a close below the lower band reverses into a short. bBuyFlag and
 * bSellFlag alternate so the same side cannot fire twice in a row, and OnStart clears a flag when
 * that side already holds a position.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;

namespace DemoStrategy.策略范例
{
    public class 布林带突破 : EventStrategyBase
    {
        bool bBuyFlag=true;
        bool bSellFlag = true;
        #region OnStart――――――――――――――――――――――――――――――――――――――――――――
        /// <summary>
        /// 启动事件：策略开始加载。
        /// </summary>
        public override void OnStart()
        {
            LoadHisData(); //获取历史数据，首次加载时必须。
            Position pL = GetPosition(SYMBOL, EnumDirectionType.BUY);
            // Yesterday's plus today's volume is counted, so any held long blocks a fresh long
            // signal.
            if (pL.YdPosition + pL.TodayPosition > 0)
                bBuyFlag = false;

            Position pS = GetPosition(SYMBOL, EnumDirectionType.SELL);
            if (pS.YdPosition + pS.TodayPosition > 0)
                bSellFlag = false; 
        }
        #endregion

        #region OnTick＆OnTrade――――――――――――――――――――――――――――――――――――――――
        /// <summary>
        /// 报价事件：Tick数据驱动，在此实现交易主要逻辑。
        /// </summary>
        public override void OnTick(TickData td)
        {
            //指标计算		
            DataArray MA1 = IndicatorBase.MA(CLOSE,26);		
            DataArray STD2 = IndicatorBase.STD(CLOSE,26);		
            // The bands sit one standard deviation from the average, not two.
            DataArray UP = MA1+STD2;		
            DataArray DOWN = MA1-STD2;
			
			//交易条件设置:
            if (CLOSE.LAST > UP.LAST && bBuyFlag)
            {
                //上穿布林带
                BPK();
            }
            else if (CLOSE.LAST < DOWN.LAST && bSellFlag) {
                //下破布林带
                SPK();
            }
        }		

        #endregion

        /// <summary>
       			/// 	多<--空	
       			/// </summary>
       			private void BPK()
       			{
            bBuyFlag = false;
            bSellFlag = true;
            // Closes one short lot before opening the long, both at the best ask, so a short
            // larger than one lot is only partly closed.
            CloseFuturesPositions(SYMBOL, EnumDirectionType.SELL, ASKPRICE(1).LAST, 1);
            OpenBuy(ASKPRICE(1).LAST, 1);
       			}
       			 
       			/// <summary>
       			/// 	空<--多
       			/// </summary>
       			private void SPK()
       			{
            // Mirror of BPK: after this only an upper-band break can trade.
            bBuyFlag = true;
            bSellFlag = false;
            CloseFuturesPositions(SYMBOL, EnumDirectionType.BUY, BIDPRICE(1).LAST, 1);
            OpenSell(BIDPRICE(1).LAST, 1);
       			}
       			
       		}
}
