/*
 * Two indicators read data of another instrument given by its code, and each sets DataProvider
 * before any lookup. KLINE evaluates BASEDATA formulas through FML for the close, open, high and
 * low of INSTRUMENTID and packs them into one candle series. BaseData reads the DATE column and
 * one named column for the instrument from the provider's DataManager and passes both to
 * AdjustDateTime.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;
using DevelopLibrary.Finance;
using DevelopLibrary.DataProvider;

namespace 扩展微指标
{
    public class KLINE : IndicatorBase
    {
        public string INSTRUMENTID = "";

        public KLINE()
        {
            this.AddParam("INSTRUMENTID", "IF1302", "0", "0", "", IndicatorParamType.String);
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            
            // The formula text is built by concatenation, so the default code IF1302 yields
            // BASEDATA(IF1302,CLOSE). The same pattern repeats for each price field below.
            DataArray CLOSE = new DataArray(FML(INSTRUMENTID, "BASEDATA("+INSTRUMENTID+",CLOSE)")).Data;
            DataArray OPEN = new DataArray(FML(INSTRUMENTID, "BASEDATA(" + INSTRUMENTID + ",OPEN)")).Data;
            DataArray HIGH = new DataArray(FML(INSTRUMENTID, "BASEDATA(" + INSTRUMENTID + ",HIGH)")).Data;
            DataArray LOW = new DataArray(FML(INSTRUMENTID, "BASEDATA(" + INSTRUMENTID + ",LOW)")).Data;
            // The candle series is built on the close data. Open, high and low ride along under
            // the same "O", "H" and "L" keys that the Heiken_Ashi candles use.
            DataArray hl = new DataArray(CLOSE);
            hl["O"] = OPEN.Data;
            hl["H"] = HIGH.Data;
            hl["L"] = LOW.Data;
            hl.RenderType = FormulaRenderType.Candle;

            return new IndicatorPackage(new DataArray[] { hl }, "");
        }

 

        public override string LongName
        {
            get
            {
                return "叠加另一品种K线";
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

    public class BaseData : IndicatorBase
    {
        public string INSTRUMENTID = "";
        public string DATANAME = "";

        public BaseData()
        {
            this.AddParam("INSTRUMENTID", "IF1302", "0", "0", "", IndicatorParamType.String);
            this.AddParam("DATANAME", "CLOSE", "0", "0", "", IndicatorParamType.String);
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray Date = new DataArray(DataProvider.DataManager[INSTRUMENTID]["DATE"]);
            DataArray Data = new DataArray(DataProvider.DataManager[INSTRUMENTID][DATANAME]);
            // The date column goes in with the values, and the package returns what AdjustDateTime
            // produces rather than the raw column.
            Data = new DataArray(AdjustDateTime(Date.Data, Data.Data));

            return new IndicatorPackage(new DataArray[] { Data }, "");
        }



        public override string LongName
        {
            get
            {
                return "不同合约基础数据";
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
