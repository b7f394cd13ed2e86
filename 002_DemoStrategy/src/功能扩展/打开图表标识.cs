/*
 * Opens a chart with the given indicator layout on start. OnTick then marks the chart twice: a
 * text label at the last close when C holds 100 values, and an up-arrow image when it holds 200.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能扩展
{
    public class 打开图表标识 : EventStrategyBase
    {
        public override void OnStart()
        {
            CreateChart("基础.Main#基础.MA(120)#基础.MA(240);成交量.VOLMA(60)");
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
            // Exact equality makes each mark fire on one tick only.
            if (C.Length == 100)
            {
                DrawText(LASTDOUBLEDATE, C.LASTVALUE, "这是第100个tick");
            }
            else if (C.Length == 200)
            {
                DrawImage(LASTDOUBLEDATE, C.LASTVALUE, EnumDrawImageType.true_arrowup);
            }
        }

    }
}
