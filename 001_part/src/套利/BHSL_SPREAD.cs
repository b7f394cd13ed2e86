/*
 * Computes a price spread between two instruments: the forward contract named by FORWARD minus the
 * chart's own instrument, using the forward's best ask and the current instrument's best bid. Run
 * loads the forward's history at the chart's cycle, brings both price series to one length with
 * AdjustDateTime, subtracts them and returns the spread with its average.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Finance;
using System;


namespace 扩展微指标.套利
{
    public class BHSL_SPREAD : IndicatorBase
    {
        /// <summary>
        /// Instrument code of the forward contract, with IF1401 as the default given to the
        /// parameter registered below.
        /// </summary>
        public string FORWARD= "";

        public BHSL_SPREAD()
        {
            //此处添加相关参数及说明
             AddParam("FORWARD","IF1401", "0", "0", "", IndicatorParamType.StringType);
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;

            #region 交易逻辑
            // The lookup must give a CommonDataProvider; otherwise cdp is null and the next line
            // throws.
            CommonDataProvider cdp = DataProvider.DataManager[FORWARD] as CommonDataProvider;
            // Set before loading so the forward's bars share the chart's cycle.
            cdp.DataCycle = DataProvider.DataCycle;

            cdp.LoadHisData(Global.DataPath, cdp.DataCycle, Int32.MaxValue);

            DataArray day1 = new DataArray(cdp["DATE"]);
            DataArray askprice1_1 = new DataArray(cdp["ASKPRICE1"]);//正套为远期月卖价
            DataArray day0 = new DataArray(DataProvider["DATE"]);
            DataArray bidprice1_0 = new DataArray(DataProvider["BIDPRICE1"]);//正套为当月买价
           
            // If the lengths differ, the shorter series is rebuilt by AdjustDateTime from the
            // longer series' dates, the shorter series' dates and its values; equal lengths are
            // used as they are, without comparing dates.
            if (askprice1_1.Length > bidprice1_0.Length)
            {
                bidprice1_0 = new DataArray(AdjustDateTime(day1.Data, day0.Data, bidprice1_0.Data));
            }
            else
            {
                if (askprice1_1.Length < bidprice1_0.Length)
                {
                    askprice1_1 = new DataArray(AdjustDateTime(day0.Data, day1.Data, askprice1_1.Data));
                }
            }
            // Subtracted element by element, e.g. an ask of 3501.2 and a bid of 3498.6 give 2.6.
            DataArray BHSL_SPREAD = askprice1_1 - bidprice1_0;
            BHSL_SPREAD.Name = "BHSL_SPREAD";
            DataArray AVERAGE = IndicatorBase.AVERAGE(BHSL_SPREAD);
            AVERAGE.Name = "AVG";

            #endregion
            return new IndicatorPackage(new[]
				{                                        
                    BHSL_SPREAD,
                    AVERAGE
				}, "");
        }


        #region 自定义属性权限
        public override string LongName
        {
            get
            {
                return "反向套利价差指标";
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
