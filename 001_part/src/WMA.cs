/*
 * Wraps the library's weighted moving average of closing prices as an indicator, with its period N
 * registered as a parameter that defaults to 12 within 1 to 1000.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;

namespace 扩展微指标
{
    public class WMA : IndicatorBase
    {
        public double N = 0;

        public WMA()
        {
            this.AddParam("N", "12", "1", "1000", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            // N is passed through as a double, without rounding.
            DataArray Wma = IndicatorBase.WMA(base.C, N);
            return new IndicatorPackage(new DataArray[] { Wma }, "");
        }

        public override string LongName
        {
            get
            {
                return "WMA";
            }
        }
        public override string Description
        {
            get
            {
                return "";
            }
        }
    }
}
