/*
 * Computes the mirror spread of the reverse indicator: the forward contract's best bid minus the
 * chart instrument's best ask. Run loads the forward's history at the chart's cycle and rebuilds
 * whichever price series is shorter with AdjustDateTime. It then subtracts the two series and
 * returns the spread together with its average.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Finance;
using System;


namespace 扩展微指标.套利
{
    public class SHBL_SPREAD : IndicatorBase
    {
        /// <summary>
        /// Instrument code of the forward contract, with IF1302 as the default given to the
        /// parameter below.
        /// </summary>
        public string FORWARD = "";

        public SHBL_SPREAD()
        {
            //此处添加相关参数及说明
            AddParam("FORWARD", "IF1302", "0", "0", "", IndicatorParamType.StringType);
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;

            #region 交易逻辑
            // FORWARD must name a CommonDataProvider, or cdp is null and setting its cycle throws.
            CommonDataProvider cdp = DataProvider.DataManager[FORWARD] as CommonDataProvider;
            cdp.DataCycle = DataProvider.DataCycle;

            // Loads the forward's history at the chart's cycle, which was set just above.
            cdp.LoadHisData(Global.DataPath, cdp.DataCycle, Int32.MaxValue);

            DataArray day1 = new DataArray(cdp["DATE"]);
            DataArray bidprice1_1 = new DataArray(cdp["BIDPRICE1"]);//正套为远期月卖价
            DataArray day0 = new DataArray(DataProvider["DATE"]);
            DataArray askprice1_0 = new DataArray(DataProvider["ASKPRICE1"]);//正套为当月买价

            // Only changes how day1's values are shown as text; day1 is not among the returned
            // outputs.
            day1.ValueTextMode = ValueTextMode.ShowDate;
            // The longer series' dates guide the rebuild of the shorter one, and equal lengths
            // skip any adjustment.
            if (bidprice1_1.Length > askprice1_0.Length)
            {
                askprice1_0 = new DataArray(AdjustDateTime(day1.Data, day0.Data, askprice1_0.Data));
            }
            else
            {
                if (bidprice1_1.Length < askprice1_0.Length)
                {
                    bidprice1_1 = new DataArray(AdjustDateTime(day0.Data, day1.Data, bidprice1_1.Data));
                }
            }
            // A bid of 3498.6 against an ask of 3501.2 gives -2.6, so this spread is usually
            // negative.
            DataArray SHBL_SPREAD = bidprice1_1 - askprice1_0;
            SHBL_SPREAD.Name = "SHBL_SPREAD";
            DataArray AVERAGE = IndicatorBase.AVERAGE(SHBL_SPREAD);
            AVERAGE.Name = "AVG";

            #endregion
            return new IndicatorPackage(new[]
				{                                        
                    SHBL_SPREAD,
                    AVERAGE
				}, "");
        }


        #region 自定义属性权限
        public override string LongName
        {
            get
            {
                return "正向套利价差指标";
            }
        }
        public override string Description
        {
            get
            {
                return "";
            }
        }

        #endregion
    }
}
