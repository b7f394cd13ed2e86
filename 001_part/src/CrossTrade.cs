/*
 * Computes two series from C using the periods N1 and N2 and trades on their crossings. When the
 * first crosses the second, a long is opened; when the second crosses the first, a short is
 * opened. Before opening, any of today's position on the opposite side is closed at the same
 * quote. Run both sends orders and builds the output, so a call may place orders and then returns
 * the two series for display.
 */
using System;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    /// <PROGRAM>  
    /// <CONTENT> 
    /// 名称:交叉交易示例
    /// 日期:2012年12月19日
    /// 说明:T版内置方法调用
    /// </CONTENT>  
    /// </PROGRAM>   
    public class CrossTrade : IndicatorBase
    {
        /// <summary>
        /// Both periods are also registered in the constructor's AddParam calls, where the default
        /// text 120 and 240 matches these field values, so keep the two in step.
        /// </summary>
        public double N1 = 120;                                                                      //定义参数
        public double N2 = 240;
        public CrossTrade()                                                                          //构造函数，在此定义各类参数
        {
            AddParam("N1", "120", "1", "1000", "", IndicatorParamType.Object);                     //参数定义注册
            AddParam("N2", "240", "1", "1000", "", IndicatorParamType.Object);
        }
         /// <summary>
         /// Nothing records that an order was already sent, so each call that sees a positive last
         /// crossing value sends orders again.
         /// </summary>
         public override IndicatorPackage Run(IDataProvider DP)                                      //主体运算方法入口函数，系统级会提供DP对象用于获得行情数据
        {
            this.DataProvider = DP;                                                                 //DP可访问整个系统
            // The variable names carry only the default periods; the periods actually used are
            // whatever N1 and N2 hold.
            DataArray MA_C_120 = MA(C, N1);                                                         //计算C的120分钟均线
            DataArray MA_C_240 = MA(C, N2);                                                         //计算C的240分钟均线

            DataArray C120UPC240 = CROSS(MA_C_120, MA_C_240);                                       //计算当前均线是否上穿
            DataArray C240UPC120 = CROSS(MA_C_240, MA_C_120);

            Position pos;
            // Only the last value of CROSS is tested; a positive value is the signal to go long.
            if (C120UPC240.LAST > 0)
            {
                // Here the Short side is looked up so it can be closed before going long. Only
                // TodayPosition is closed, so holdings from earlier days on that side stay open.
                pos = this.GetPosition(SYMBOL, DevelopLibrary.Enums.EnumDirectionType.Short);
                // Today's short position is bought back before a new long opens (and today's long
                // sold before a short); the buy is priced at the best ask and the sell at the best bid.
                if (pos.TodayPosition > 0) this.CloseBuyToday(ASKPRICE(1).LAST, pos.TodayPosition,
                    EnumOrderType.MarketOrderThenLimit, EnumHedgeFlag.Speculation);
                // Always one lot, whatever quantity was just closed and whatever long is already
                // held.
                this.OpenBuy(ASKPRICE(1).LAST, 1, EnumOrderType.MarketOrderThenLimit, EnumHedgeFlag.Speculation);
            }
            // This is a separate if rather than an else, so both signals are checked on every
            // call.
            if (C240UPC120.LAST > 0)
            {
                pos = this.GetPosition(SYMBOL, DevelopLibrary.Enums.EnumDirectionType.Long);
                if (pos.TodayPosition > 0) this.CloseSellToday(BIDPRICE(1).LAST, pos.TodayPosition,
                    EnumOrderType.MarketOrderThenLimit, EnumHedgeFlag.Speculation);
                this.OpenSell(BIDPRICE(1).LAST, 1, EnumOrderType.MarketOrderThenLimit, EnumHedgeFlag.Speculation);
            }
            return new IndicatorPackage(new DataArray[] { MA_C_120, MA_C_240 }, "");                //返回给关键字UI一个包含所有输出的对象用于显示

        }

        public override string LongName
        {
            get { return ""; }
        }

        public override string Description
        {
            get { return ""; }
        }
    }
}
