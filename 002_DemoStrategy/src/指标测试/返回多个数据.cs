/*
 * Runs MACD once on the strategy's own data and prints returned series three ways: by position, by
 * the name read from a position, and by a literal name.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.指标测试
{
    /// <summary>
    /// 返回多个数据
    /// </summary>
    public class 返回多个数据 : EventStrategyBase
    {
        public override void OnStart()
        {
            内置微指标.趋势.MACD macd = new 内置微指标.趋势.MACD();
            macd.LONG = 26;
            macd.M = 9;
            macd.SHORT = 12;
            IndicatorPackage ip = macd.Run(DataProvider);
            // Reading ip[1] requires the package to hold at least two series.
            PrintLine("返回个数" + ip.Count + "ip[0]：" + ip[0].Name + ip[0].LAST);
            PrintLine("返回个数" + ip.Count + "ip[1]：" + ip[1].Name + ip[ip[1].Name].LAST);
            PrintLine("返回个数" + ip.Count + "ip[DIFF]：DIFF" + ip["DIFF"].LAST);
        }
    }
}
