/*
 * Drives a timer from the strategy lifecycle: OnStart starts it, OnPause and OnStop stop it,
 * OnResume restarts it with a 100 ms period, and each timer event prints the object it carries.
 */
using System;

using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 策略的一个主要应用场景是，定时执行某个逻辑，在API的OnTimer中编写这个逻辑，
    /// <para>OnTimer函数逻辑与OnTick实时驱动策略不同，它能固定时间周期（毫秒）触发执行策略。</para>
    /// </summary>
    public class 固定时间执行任务 : EventStrategyBase
    {
        public override void OnStart()
        {
            DateTime startTime = DateTime.Now;
            StartTimer(1, startTime);
        }
        public override void OnPause()
        {
            StopTimer();
        }
        public override void OnResume()
        {
            StartTimer(100, "OnResume");
        }
        public override void OnStop()
        {
            StopTimer();
        }
        public override void OnTimer(object o)
        {
            // ToString is called on o directly, so a null argument would throw here.
            PrintLine(o.ToString());
        }
    }
}
