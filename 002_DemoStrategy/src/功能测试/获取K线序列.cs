/*
 * Switches to daily bars, loads history, pulls the bars between two dates and prints their count
 * and their first and last times, unloads, then repeats the whole sequence with one-minute bars
 * and a time range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 获取K线序列 : EventStrategyBase
    {
        public override void OnStart()
        {
            // The provider's cycle and the strategy's DataCycle are both set before LoadHisData,
            // and the same order is repeated below for the minute cycle.
            DataProvider.DataCycle = new DataCycle(EnumDataCycle.Day, 1);
            DataCycle = DataProvider.DataCycle;
            LoadHisData();
            PrintLine("当前日线数据长度：" + C.Length);

            DateTime beginDT = new DateTime(2015, 1, 27);
            DateTime endDT = new DateTime(2015, 1, 30);
            List<BarData> lbd = GetBarDataList(beginDT, endDT);
            // The Count check protects the first and last element reads when no bar falls in the
            // range.
            if (lbd.Count > 0)
            {
                PrintLine("获取日线数据长度："+lbd.Count);
                PrintLine("获取日线开始时间：" + lbd[0].CurDateTime.ToString());
                PrintLine("获取日线结束时间：" + lbd[lbd.Count - 1].CurDateTime.ToString());
            }
            // The daily history is unloaded before the cycle is switched to minutes below.
            UnLoadHisData();


            DataProvider.DataCycle = new DataCycle(EnumDataCycle.Minute, 1);
            DataCycle = DataProvider.DataCycle; 
            LoadHisData();
            PrintLine("当前1分钟数据长度：" + C.Length);

            DateTime beginDT2 = new DateTime(2015, 1, 27,14,0,0);
            DateTime endDT2 = new DateTime(2015, 1, 30,10,9,0);
            List<BarData> lbd2 = GetBarDataList(beginDT2, endDT2);
            if (lbd2.Count > 0)
            {
                PrintLine("获取1分钟数据长度：" + lbd2.Count);
                PrintLine("获取1分钟开始时间：" + lbd2[0].CurDateTime.ToString());
                PrintLine("获取1分钟结束时间：" + lbd2[lbd2.Count - 1].CurDateTime.ToString());
            }
            UnLoadHisData();
        }


    }
}
