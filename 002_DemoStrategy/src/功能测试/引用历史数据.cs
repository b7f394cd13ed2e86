/*
 * On start, loads one-minute history and prints the close series length before and after the load,
 * along with the merge status; on every bar open, computes a five-minute MA(5) through FML and
 * prints both lengths.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 引用历史数据 : EventStrategyBase
    {
        public override void OnStart()
        {
            PrintLine("加载前数据的长度:" + C.Length);
            // C.Length is read before and after this call, so the two printed lengths show how
            // many bars the load added.
            EnumMergeHisDataStatus ms = LoadHisData(EnumDataCycle.Minute, 1);//加载历史数据

            PrintLine("加载历史数据状态:" + ms.ToString());
            PrintLine("加载后数据的长度:" + C.Length);
        }
        /// <summary>
        /// 引用历史数据的步骤：
        /// 1、先加载历史数据
        /// （1）LoadHisData
        /// （2）FML
        /// 注意：加载专栏的跨品种（参数一为IndicatorBase时）合并历史数据时，即LoadHisData("IF1406",EnumDataCycle.Minute, 10)，必须续接在当前合约的LoadHisData的末尾
        /// 2、调用数据
        /// （1）调用历史数据中的数据
        /// 【当以上功能失效时，你可以可以使用HistoricalDataRefrence跨周期引用历史数据】
        /// </summary>
        public override void OnBarOpen(TickData td)
        {
            DataArray da = FML(DataProvider, "基础.MA(5)", EnumDataCycle.Minute, 5);
            PrintLine(C.Length + "  " + da.Length);
        }
    }
}
