/*
 * Shows exception handling in a strategy: parsing a non-numeric string throws, and the catch
 * prints the exception message instead of letting it leave OnStart.
 */
using System;

using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能扩展
{
    public class 异常处理 : EventStrategyBase
    {
        public override void OnStart()
        {
            String str = "abcde";
            int i = 0;
            try
            {
                // int.Parse throws FormatException for "abcde", so i keeps its initial 0.
                i = int.Parse(str);
            }
            catch (Exception ex)
            {
                PrintLine("Error="+ex.Message);
            }
        }
    }
}
