/*
 * Calls Stop inside OnStart and prints a marker in each handler, which shows the order in which
 * OnStart and OnStop run.
 */
using System.Windows.Forms;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 测试OnStart : EventStrategyBase
    {
        public override void OnStart()
        {
            PrintLine("OnStart");
            Stop();
        }

        public override void OnStop()
        {
            PrintLine("OnStop");
        }
    }
}
