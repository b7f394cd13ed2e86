/*
 * Shows exception handling at start: parsing a non-numeric string throws, and the catch prints the
 * message and returns.
 */
using System;
using System.Windows;
using DevelopLibrary.Enums;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy
{
	public class 异常处理 : EventStrategyBase
	{
        public override void OnStart()
        {
            string fString = "abcde";
            int i = 0;
            try
            {
                // int.Parse throws FormatException on text that is not an integer, so i keeps its
                // value of 0.
                i = int.Parse(fString);
            }
            catch (Exception e)
            {
                Print("Error=" + e.Message);
                return;
            }

        }
    }
}
