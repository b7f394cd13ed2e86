using System.Windows;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
namespace DemoStrategy.功能扩展
{
    public class 串行访问事件函数:EventStrategyBase
    {
        private int globalInt = 0;
        /// <summary>
        /// Holding this lock makes OnTrade calls run one at a time, so shared fields such as
        /// globalInt can be updated without overlap.
        /// </summary>
        private object oOnTrade = new object();
        public override void OnTrade(Trade trade)
        {
            lock (oOnTrade)
            {
            }
        }
    }
}
