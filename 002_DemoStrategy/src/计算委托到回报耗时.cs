/*
 * Times the delay from sending an order to receiving its order returns. OnStart opens a CSV-style
 * file, writes a header row, records the local send time and places one buy 50 below the best ask.
 * Each OnOrderReturn writes a row with the count, OrderSysID, send time, return time and elapsed
 * milliseconds, and OnStop closes the file.
 */
using System;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;
using System.IO;

namespace DemoStrategy
{
	public class 计算委托到回报耗时 : EventStrategyBase
	{
        /// <summary>
        /// Opened in OnStart and closed in OnStop; OnOrderReturn writes to it in between.
        /// </summary>
        StreamWriter outfile = null;
        private int count = 0;

        DateTime tickNow;

        DateTime 发出委托时间;
        DateTime 委托回报时间;
        
        public override void OnStart()
        {
            outfile =new StreamWriter("c:\\a.cvs");
            ShowMessage("DemoStrategy的策略不能用于真实资金账户，只能用于复盘或者模拟测试");
            outfile.Write("序号,");
            outfile.Write("单号,");
            outfile.Write("发出时间,");
            outfile.Write("回报时间,");
            outfile.WriteLine("耗时");

            // With an ask of 3500 the buy limit is 3450, below the ask.
            double price = ASKPRICE(1).LASTVALUE-50;
            count++;
            发出委托时间 = DateTime.Now;
            OpenBuy(price, 1);
            Print("发出委托时间=" + 发出委托时间.ToString());
        }

        public override void OnTick()
        {
 
        }

        public override void OnOrderReturn(Order order)
        {
            委托回报时间 = DateTime.Now;
            // Every return is measured from the one send time, so later status updates for the
            // same order show longer delays and carry the same count.
            double total= (委托回报时间-发出委托时间).TotalMilliseconds;

            string outs = count + "," + order.OrderSysID + "," + 发出委托时间.ToString() + "," + 委托回报时间.ToString() + "," +
                total.ToString();
            outfile.WriteLine(outs);
            Print(outs);
            Print("收到委托回报:" + order.ToString());
        }

        public override void OnCancelOrderFailed(Order order)
        {
            Print(order.StatusMsg  );
        }

        public override void OnStop()
        {
            outfile.Close();
        }
    }
}
