/*
 * Creates a chart at start and, on every tick, draws a point at LASTDOUBLEDATE and the last close
 * price.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 画点 : EventStrategyBase
    {
        public override void OnStart()
        {
            CreateChart();
        }
        public override void OnTick(TickData td)
        {
            DrawImage(LASTDOUBLEDATE, C.LAST, EnumDrawImageType.Point);
        }
    }
}
