/*
 * Creates a second data source, P2, for the symbol "IF1404" alongside the strategy's own symbol
 * when it starts. It then loads history for the base series first and P2 second. Every other
 * handler is empty.
 */
using System.Windows;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using System.Windows.Forms;

namespace DemoStrategy.功能扩展
{
    public class MatLab调用 : EventStrategyBase
    {
        EventStrategyBase P2 = new EventStrategyBase();

        public override void OnStart()
        {
            // CreateSymbolData replaces the object made when the field was initialised, so P2 is
            // only bound to a symbol once OnStart has run.
            P2 = CreateSymbolData("IF1404");
            base.LoadHisData();
            P2.LoadHisData();
        }
        public override void OnResume()
        {
        }
        public override void OnStop()
        {

        }
        public override void OnOrderRejected(Order order)
        {
        }
        public override void OnOrderReturn(Order order)
        {
        }
        public override void OnTick(TickData td)
        {
        }
    }
}
