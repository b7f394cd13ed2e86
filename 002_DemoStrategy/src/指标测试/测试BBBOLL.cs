using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.指标测试
{
    /// <summary>
    /// 在另一个品种的日线数据上计算BBIBOLL指标的上轨，并输出收盘价高于上轨的日期。
    /// </summary>
    public class 测试BBBOLL : EventStrategyBase
    {
        EventStrategyBase ev = null;
        public override void OnStart()
        {
            /// 定义品种周期
            ev = CreateSymbolData("600000.SSE", EnumDataCycle.DAY, 1);
            // History must be loaded before FML can compute on ev's data.
            ev.LoadHisData();

            /// 在ev的数据上计算指标的上轨
            DataArray ua = FML(ev.DataProvider, "通道.BBIBOLL(10,3)[UPR]");
            // Compares ev's close with its band element by element. gr is positive where the close
            // is higher.
            DataArray gr = ev.C > ua;
            /// 判断两个数组每个对应的数值地关系。

            // 最后用一个字符串输出结果
            String s = "";
            for (int i = 0; i < gr.Length; i++)
            {
                if (gr[i] > 0)
                    s+=ev.DATE[i]+"\r\n";
            }
            PrintLine(s);
        }
        public override void OnTick(TickData td)
        {
        }

        public override void OnBarOpen(TickData td)
        {
        }

    }
}
