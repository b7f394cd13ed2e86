/*
 * Plays a start sound when the strategy starts and a stop sound when it stops. On every 101st tick
 * it reads the futures account and plays a warning sound if available funds are below 1000.
 */
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace MyNameSpace
{
	public class 声音报警范例 : EventStrategyBase
	{
        int clc = 0;

        public override void OnStart()
        {
            PlaySound(SoundType.Start);
        }

        public override void OnTick()
		{
            this.clc++;

            // The counter is raised before this check, so the check first passes on tick 101; it
            // is then reset to 0.
            if (clc > 100)
            {  
                FuturesAccount fa = GetFuturesAccount();
                if (fa.Available< 1000)
                {
                    PlaySound(SoundType.Warning);
                }
               
                clc = 0;
            }     
		}

        public override void OnStop()
        {
            PlaySound(SoundType.Stop);
        }
	}
}
