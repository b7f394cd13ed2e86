/*
 * Places a one-lot speculative limit buy at the first ask level every 60th tick and, when a trade
 * report arrives, looks up its order by OrderSysID and prints the OrderRef and OrderSysID of both
 * side by side. OnStop lists this symbol's remaining positions.
 */
using System.Collections.Generic;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using System.Windows.Forms;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// OrderRef在委托时由系统自动生成，唯一值，该数值作为委托的标识。用于跟踪委托及修改、撤销委托。同时它也是第一个层次的对应。Trade与Order的OrderSysID对应，是第二个层次的对应。OrderSysID是内部系统产生的编号。
    /// </summary>
    public class 成交后与委托对应 : EventStrategyBase
    {
        int TickCount = 0;
        public override void OnStart()
        {
            // Resetting here makes the first order go out on the 60th tick after start.
            TickCount = 0;
        }

        public override void OnStop()
        {
            List<Position> posList = base.GetPositionList(SYMBOL);
            foreach (Position pos in posList)
            {
                PrintLine(pos.InstrumentID + "," + pos.PosiDirection.ToString() + "," + pos.YdPosition + "," + pos.TodayPosition);
            }
        }
        public override void OnTick(TickData td)
        {
            TickCount++;
            // With the counter starting at 0 this fires on ticks 60, 120, 180 and so on; the other
            // 59 ticks in each run do nothing.
            if (TickCount % 60 == 0)
            {
                double askPrice = ASKPRICE(1).LASTVALUE;
                int RequestID = OpenBuy(askPrice, 1, EnumOrderType.OPT_LIMITPRICE, EnumHedgeFlag.SPECULATION);
                PrintLine(SYMBOL + "现在开仓,RequestID:" + RequestID);
            }
        }
        public override void OnTrade(Trade trade)
        {
            PrintLine("成交回报触发:" + trade.OffsetFlag + trade.Direction + trade.Volume + "手" + trade.InstrumentID);

            string oref = trade.OrderRef;   // 针对开仓由于只发出一个委托，委托后形成成交，二者的OrderRef相同。OrderID为系统内部的编号
            // The order is found through OrderSysID, the second-level link, while OrderRef is
            // printed from both objects to show the first-level link.
            Order order = GetOrderByOrderSysID(trade.OrderSysID);
            PrintLine("Order的OrderRef：" + order.OrderRef + ",Trade的OrderRef:" + oref + ",Order的OrderSysID：" + order.OrderSysID + ",Trade的OrderSysID:" + trade.OrderSysID + ",Trade的ExchangeID:" + trade.ExchangeID);

        }
    }
}
