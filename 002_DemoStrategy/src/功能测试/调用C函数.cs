/*
 * On every tick, sums volume twice, once with the library SUM and once through a native routine
 * imported from PlusLib.dll, and prints each result with its elapsed time.
 */
using System.Runtime.InteropServices;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 调用C函数 : EventStrategyBase
    {
        [DllImport(@"PlusLib.dll", EntryPoint = "test")]
        public extern static void test(int N, double[] n, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]double[] Z);

        public static DataArray SUM_Plus(DataArray f)
        {
            // Z is allocated with f.Length elements and passed with that count, and its contents
            // after the call become the returned series.
            double[] Z = new double[f.Length];
            test(f.Length, f.Data, Z);
            return new DataArray(Z);
        }

        public override void OnTick(TickData td)
        {
            HiPerfTimer.Start();
            //用传统的算法计算合约成交量求和用时
            Print(IndicatorBase.SUM(VOL).LAST+"\t");
            HiPerfTimer.Stop();
            PrintLine("传统算法耗时：" + HiPerfTimer.Duration.ToString());

            HiPerfTimer.Start();
            //用Plus算法计算合约成交量求和用时
            Print(SUM_Plus(VOL).LAST+"\t");
            HiPerfTimer.Stop();
            PrintLine("C++算法耗时：" + HiPerfTimer.Duration.ToString());
            
            PrintLine("");
        }
    }
}
