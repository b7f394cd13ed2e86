/*
 * Prints one line per tick with the server time, last close, volume, best bid and best ask, then
 * prints how many milliseconds that printing took.
 */
using System;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class Tick时间戳 : EventStrategyBase
    {

        [Parameter(Display = "k1", Description = "", Category = "参数")]
        public double k1 = 0.4;
        [Parameter(Display = "k2", Description = "字符串", Category = "参数")]
        public string k2 = "k2";

        [Parameter(Display = "d2", Description = "日期", Category = "参数")]
        public DateTime d = new DateTime();


        public DateTime TickNow;
        public override void OnStart()
        {
            CreateChart("基础.Main;基础.VOL");
        }

        private int i = 0;
        public override void OnTick(TickData td)
        {
            // start and end bracket only the PrintLine call, so the reported time is the cost of
            // building and writing that one line.
            DateTime start = Now;
            
            PrintLine(SERVERTIME.ToLongTimeString() + "\t" + C.LASTDATA + "\t" + V.LASTDATA + "\t" + BIDPRICE(1).LASTDATA + "\t" + ASKPRICE(1).LASTDATA + "\t" + i);
            DateTime end = Now;
            PrintLine("耗时：" + (end - start).TotalMilliseconds + "毫秒");
        }

        public override void OnBarOpen(TickData td)
        {
            PrintLine("5分钟");
        }
    }
}
