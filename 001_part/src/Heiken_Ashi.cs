/*
 * Turns the current bars into Heikin-Ashi style candles and returns them as one candle series. Run
 * sets the provider so that O, H, L and C read its bars, then stores the derived open, high and
 * low in the close array under the keys "O", "H" and "L".
 */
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
            // Open is the midpoint of the previous bar's raw open and close, so 10 and 12 give 11.
            DataArray HAOpen = (REF(O, 1) + REF(C, 1)) / 2 ;
            DataArray HAClose = (H + L + O + C) / 4;
            DataArray HAHigh = MAX(H, HAOpen, HAClose);
            DataArray HALow = MIN(L, HAOpen, HAClose);
            HAClose["O"] = HAOpen.Data;
            HAClose["H"] = HAHigh.Data;
            HAClose["L"] = HALow.Data;
            HAClose.RenderType = FormulaRenderType.Candle;
            return new IndicatorPackage(new DataArray[] {  HAClose }, "");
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
