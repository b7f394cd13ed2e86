/*
 * Runs a print task on a timer: with an interval of 500 after start and 100 after resume. The
 * timer is stopped on pause and on stop.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;
using System.Threading;

namespace DemoStrategy
{
	public class 固定时间执行任务 : EventStrategyBase
	{
        /// <summary>
        /// The callback has the object-parameter signature that StarTimer takes.
        /// </summary>
        public void timer(object o)
        {
            Print("Timer 任务");
        }

        public override void OnStart()
        {
            StarTimer(500, timer);
        }

        public override void OnPause()
        {
            StopTimer();
        }

        public override void OnResume()
        {
            StarTimer(100, timer);
        }

        public override void OnStop()
        {
            StopTimer();
        }
	}
}
