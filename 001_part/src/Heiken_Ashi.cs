using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;
using DevelopLibrary.Finance;

namespace 扩展微指标
{
    public class Heiken_Ashi : IndicatorBase
    {
        public Heiken_Ashi()
        { 
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray atemp = REF(C,1);
            DataArray btemp = REF(O, 1);
            // Candle open is the average of the previous bar's open and close. The first bar has
            // no previous bar.
            DataArray HAOpen = (btemp+atemp) / 2 ;
            // Candle close is the mean of OHLC. This array also carries the O, H and L sub-series
            // for candle rendering.
            DataArray HACmopat = (H + L + O + C) / 4;
            DataArray HAHigh = MAX(H, HAOpen, HACmopat);
            DataArray HALow = MIN(L, HAOpen, HACmopat);
            HACmopat["O"] = HAOpen.Data;
            HACmopat["H"] = HAHigh.Data;
            HACmopat["L"] = HALow.Data;
            HACmopat.RenderType = FormulaRenderType.Candle;
            return new IndicatorPackage(new DataArray[] {  HACmopat }, "");
        }

        public override string LongName
        {
            get
            {
                return "";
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
