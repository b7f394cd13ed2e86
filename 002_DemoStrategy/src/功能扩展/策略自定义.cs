/*
 * Hosts a child strategy of type 测试OnTick on "IF1404" with a 10-second bar cycle, started in
 * OnStart and stopped in OnStop. OnTick counts this strategy's own ticks and drives the child
 * through a fixed sequence: pause at 10, resume at 20, stop at 30, restart at 40, replacement by a
 * fresh instance at 50 and removal at 60.
 */
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using DemoStrategy.功能测试;

namespace DemoStrategy.功能扩展
{
    /// <summary>
    /// 这是一个测试策略，测试策略调用策略的方法
    /// </summary>
    public class 策略自定义 : EventStrategyBase
    {
        int i = 0;
        功能测试.测试OnTick test = new 功能测试.测试OnTick();//创建这个对象的原因是为了模拟自定义策略的情况

        public override void OnStart()
        {
            AddEventStrategy("IF1404", test);
            // The cycle is set after AddEventStrategy and before Start, and the same order is
            // repeated when the child is replaced.
            test.DataProvider.DataCycle = new DataCycle(EnumDataCycle.SecondK, 10);
            test.Start();
        }

        public override void OnResume()
        {
        }
        public override void OnStop()
        {
            test.Stop();
        }

        public override void OnOrderRejected(Order order)
        {
        }
        public override void OnOrderReturn(Order order)
        {
        }
        public override void OnTick(TickData td)
        {
            //在达到第10个tick时，让测试策略暂停，之后依次恢复、停止、重新启动
            i = i + 1;
            if (i == 10)
            {
                test.Pause();
            }
            else if (i == 20)
            {
                test.Resume();
            }
            else if (i == 30)
            {
                test.Stop();
            }
            else if (i == 40)
            {
                test.Start();
            }
            else if (i == 50)
            {
                test.Stop();
                RemoveEventStrategy(test);//一定要再executer中先移除，否则remove会报异常而不能移除
                // A new instance is built instead of re-adding the removed one, and the test field
                // then refers to it for the stop and removal at tick 60.
                test = new 功能测试.测试OnTick();
                AddEventStrategy("IF1404", test);
                test.DataProvider.DataCycle = new DataCycle(EnumDataCycle.SecondK, 10);
                test.Start();
            }
            else if (i == 60)//再次移除
            {
                test.Stop();
                RemoveEventStrategy(test);
            }

        }
    }
}
