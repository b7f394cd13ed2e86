/*
 * Computes an adaptive moving average of the close. An efficiency ratio over N bars sets a squared
 * smoothing step that moves the previous bar's N-period EMA toward the current close.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;

namespace 扩展微指标
{
    public class 卡夫曼自适应均线 : IndicatorBase
    {
        public double N = 0;

        public 卡夫曼自适应均线()
        {
            this.AddParam("N", "12", "1", "1000", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray Ama;

            // With N or fewer closes there is no full window, so the output is the constant 0.
            if (base.CLOSE.Length > N)
            {
                DataArray CLOSE = new DataArray(this.CLOSE, (int)N);
                DataArray MomN_Temp = CLOSE - REF(CLOSE, (int)N);
                DataArray ERTemp = ABS(CLOSE - REF(CLOSE, 1));
                DataArray ERTemp2 = SUM(ERTemp, (int)N);
                // Efficiency ratio: the absolute N-bar change divided by the sum of N absolute
                // one-bar changes, giving a value from 0 to 1.
                DataArray ER = ABS(MomN_Temp / ERTemp2);
                // ER 0 maps to about 0.0645 and ER 1 to about 0.667. After squaring, the step
                // ranges from about 0.0042 when moves cancel out to 0.444 in a steady run.
                DataArray SCTemp = ER * 0.6021505376344085 + 0.06451612903225806;
                DataArray SC_Pow = SCTemp * SCTemp;
                DataArray FAMA_Before = EMA(CLOSE, (int)N);
                Ama = REF(FAMA_Before, 1) + SC_Pow * (CLOSE - REF(FAMA_Before, 1));
            }
            else Ama = 0;
            return new IndicatorPackage(new DataArray[] { Ama }, "");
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
