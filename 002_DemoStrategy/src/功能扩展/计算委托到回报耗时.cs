/*
 * Measures the delay between sending one order and hearing back about it. OnStart opens a
 * comma-separated log, writes its header, stamps the local send time and places one limit buy 50
 * below the best ask. OnOrderReturn and OnOrderRejected each stamp an arrival time and write the
 * count, order system ID, both times and the milliseconds between them to the log and the output.
 * OnStop closes the log, so rows can be written only between start and stop.
 */
using System;
using System.IO;


using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    public class 计算委托到回报耗时 : EventStrategyBase
    {
        private System.IO.StreamWriter outfile = null;
        private int count = 0;//发单次数

        DateTime tickNow;
        DateTime 发出委托时间;
        DateTime 委托回报时间;

        public override void OnStart()
        {
            outfile = new StreamWriter(@"c:\a.cvs");
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
            outfile.Write("序号,");
            outfile.Write("单号,");
            outfile.Write("发出时间,");
            outfile.Write("回报时间,");
            outfile.WriteLine("耗时");
            double p = ASKPRICE(1).LASTVALUE-50;
            count++;
            // The timestamp is taken just before OpenBuy, so the measured gap includes the call
            // itself.
            发出委托时间 = DateTime.Now;
            OpenBuy(p, 1, EnumOrderType.LimitOrder, EnumHedgeFlag.Speculation);
            PrintLine("发出委托时间=" + 发出委托时间);
        }
        public override void OnTick(TickData td)
        {
        }

        public override void OnOrderReturn(Order order)
        {
            委托回报时间 = DateTime.Now;
            // Each callback is measured against the single send time stored in OnStart.
            double elapsed =( 委托回报时间 - 发出委托时间).TotalMilliseconds;           
            //委托回报委托
            string msg;
            msg = count + ","
                + order.OrderSysID + ","
                + 发出委托时间.ToString() + "," + 委托回报时间.ToString()
                + "," + elapsed.ToString() + ",\r\n";

            outfile.WriteLine(msg);
            PrintLine(msg);

            PrintLine("收到委托回报:" + order);
        }
        

        public override void OnOrderRejected(Order order)
        {
            委托回报时间 = DateTime.Now;
            double elapsed = (委托回报时间 - 发出委托时间).TotalMilliseconds;
            //委托回报委托
            string msg;
            msg = count + ","
                + order.OrderSysID + ","
                + 发出委托时间.ToString() + "," + 委托回报时间.ToString()
                + "," + elapsed.ToString() + ",\r\n";
            outfile.WriteLine(msg);
            PrintLine(msg);

            PrintLine("收到委托拒绝:" + order );
        }


        public override void OnCancelOrderFailed(Order order)
        {
            PrintLine(order.StatusMsg);
        }

        public override void OnStop()
        {
            outfile.Close();
        }
    }
}
