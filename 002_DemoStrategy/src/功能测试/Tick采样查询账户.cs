/*
 * Prints the account's available funds on every tick.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 在OnTick事件中，查询账户信息
    /// </summary>
    public class Tick采样查询账户 : EventStrategyBase
    {
        int clc = 0;

        public override void OnTick(TickData td)
        {
            clc++;
            // Any integer modulo 1 is 0, so the counter never skips a tick.
            if (clc % 1 == 0)
            {
                FuturesAccount a= GetFuturesAccount();
                PrintLine("可用资金:" + a.Available);
                
            }
        }
    }
}
