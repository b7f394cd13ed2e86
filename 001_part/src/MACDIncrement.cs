using System;
using System.Collections.Generic;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    public class MACDIncrement : IndicatorBase
    {
        public double LONG = 0;
        public double SHORT = 0;
        public double M = 0;

        /// <summary>
        /// These lists persist across Run calls. Bars already stored are not recomputed; new bars
        /// are appended and the last stored bar is refreshed; fewer bars than stored start them over.
        /// </summary>
        private List<double> ShortEMA = new List<double>();
        private List<double> LongEMA = new List<double>();

        private List<double> DiffEMA = new List<double>();
        private List<double> DeaEMA = new List<double>();
        private List<double> MacdEMA = new List<double>();

        public MACDIncrement()
        {
            this.AddParam("LONG", "26", "20", "100", "");
            this.AddParam("SHORT", "12", "5", "40", "");
            this.AddParam("M", "9", "2", "60", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            HiPerfTimer.Start();

            ShortEMA = SimpleEMA(base.CLOSE, SHORT, ShortEMA);
            LongEMA = SimpleEMA(base.CLOSE, LONG, LongEMA);
            // times is 1 for DIFF and 2 for the MACD bars, so MACD = 2 * (DIFF - DEA).
            DiffEMA = SubList(ShortEMA, LongEMA, DiffEMA, 1);
            DeaEMA = SimpleEMA(new DataArray(DiffEMA), M, DeaEMA);
            MacdEMA = SubList(DiffEMA, DeaEMA, MacdEMA, 2);
            
            DataArray Diff = new DataArray(DiffEMA);
            Diff.Name = "DIFF";
            DataArray Dea = new DataArray(DeaEMA);
            Dea.Name = "DEA";
            DataArray Macd = new DataArray(MacdEMA);
            Macd.Name = "MACD";
            Macd.SetAttrs("COLORSTICK");

            HiPerfTimer.Stop();
            PrintLine(this.GetType().Name + "耗时:" + HiPerfTimer.Duration + "毫秒");
            return new IndicatorPackage(new DataArray[] { Diff, Dea, Macd }, "");
        }

        private List<double> SubList(List<double> leftdata, List<double> rightdata, List<double> storageData, double times)
        {
            // rightdata must be at least as long as leftdata. When no bars are new, only the last
            // element is refreshed, because the latest bar can still change tick by tick; fewer bars
            // than stored (another contract or cycle) start the list over.
            if (storageData.Count > leftdata.Count) storageData.Clear();
            if (storageData.Count < leftdata.Count)
            {
                for (int i = storageData.Count; i < leftdata.Count; i++)
                {
                    storageData.Add(times*(leftdata[i] - rightdata[i]));
                }
            }
            else
            {
                int IndexOfData = storageData.Count - 1;
                storageData[IndexOfData] = times * (leftdata[IndexOfData] - rightdata[IndexOfData]);
            }
            return storageData;
        }

        private List<double> SimpleEMA(DataArray BaseData, double period, List<double> storageData)
        {
            if (storageData.Count > BaseData.Length) storageData.Clear();
            if (storageData.Count < BaseData.Length)
            {
                for (int i = storageData.Count; i < BaseData.Length; i++)
                {
                    if (i > 0)
                    {
                        // Smoothing factor 2 / (period + 1); for example period 12 gives about
                        // 0.1538 on the new value and 0.8462 on the previous EMA.
                        storageData.Add(BaseData[i] * 2 / (period + 1) + storageData[i - 1] * (1 - 2 / (period + 1)));   
                    }
                    else
                    {
                        // The first element is seeded with the raw input value.
                        storageData.Add(BaseData[i]);
                    }
                }
            }
            else
            {
                int IndexOfData=storageData.Count-1;
                // A lone stored value is the seed, refreshed with the raw input value.
                storageData[IndexOfData] = IndexOfData == 0 ? BaseData[0] : BaseData[IndexOfData] * 2 / (period + 1) + storageData[IndexOfData - 1] * (1 - 2 / (period + 1));
            }

            return storageData;
        }

        public override string LongName
        {
            get
            {
                return "指数平滑异同移动平均线";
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
