/*
 * Switches the strategy to 5-minute bars in code on start: it sets the base and repeat on
 * DataCycle, then hands DataCycle to DataProvider.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary;
using DevelopLibrary.Enums;
namespace DemoStrategy.功能测试
{
    public class 代码指定周期 : EventStrategyBase
    {
        [Parameter(Display = "M", Description = "休眠ms数",Category="参数")]
        int M = 100;

        public override void OnStart()
        {
            DataCycle.CycleBase = EnumDataCycle.MinuteK;
            DataCycle.Repeat = 5;
            DataProvider.DataCycle = DataCycle;
            int a=1;
            int b = 1 / a;
        }
    }

}
