/*
 * Returns, as its only output, the close series that FML fetches for the current provider with the
 * BarK cycle and an argument of 5. Run sets DataProvider before that call and does no further
 * processing.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    public class SameLength : IndicatorBase
    {

        public SameLength()
        {
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray cd = this.FML(DP, "CLOSE", EnumDataCycle.BarK,5);

           
            return new IndicatorPackage(new DataArray[] { cd }, "");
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
