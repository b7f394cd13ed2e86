/*
 * Plays one sound at start and another at stop. Every 101 ticks it checks the account's available
 * funds.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    /// <summary>
    /// 声音报警范例。
    /// </summary>
    public class 声音报警范例 : EventStrategyBase
    {
        int clc = 0;

        public override void OnStart()
        {
            PlaySound(EnumSoundType.Coin);
        }

        public override void OnTick(TickData td)
        {
            clc++;
            // The check runs when clc reaches 101, and clc is then reset to 0. The account is
            // therefore queried once per 101 ticks, and a warning sounds when available funds are
            // below 1000.
            if (clc > 100)
            {
                FuturesAccount a= GetFuturesAccount();
                if (a.Available < 1000)
                {
                    PlaySound(EnumSoundType.Warn);
                }
                clc = 0;
            }
        }

        public override void OnStop()
        {
            PlaySound(EnumSoundType.Cash);
        }
    }
}
