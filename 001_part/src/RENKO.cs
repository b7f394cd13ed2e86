/*
 * Draws a brick chart from closing prices, with the brick size given as N percent. The loop
 * carries a brick close pC and a brick open pO forward, stepping them up or down when the close
 * clears them by N percent. pCCount and pOCount count how long each value has stayed unchanged, so
 * REF can look past the current run to colour the bricks by direction.
 */
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Actions;
using DevelopLibrary.Charts;
using DevelopLibrary.Enums;

namespace 扩展微指标
{
    public class RENKO : IndicatorBase
    {
        public double N = 0;

        public RENKO()
        {
            this.AddParam("N", "0.02", "0", "100", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray C = (DataArray)CLOSE.Clone();
            DataArray O = (DataArray)OPEN.Clone();
            DataArray pC = new DataArray(this.C.Length, 0);
            pC.SetAttr("LINETHICK0");
            DataArray pO = new DataArray(this.C.Length, 0);
            pO.SetAttr("LINETHICK0");
            DataArray pCCount = new DataArray(this.C.Length, 0);
            DataArray pOCount = new DataArray(this.C.Length, 0);

            for (int i = 0; i < base.CLOSE.Length; i++)
            {
                if (i == 0)
                {
                    pC[i] = C[i];
                    pO[i] = O[i];
                }
                else
                {
                    pC[i] = pC[i - 1]; //收盘价数值初始化
                    pO[i] = pO[i - 1]; //开盘价数值初始化

                    // The default 0.02 makes the factor 1.0002. From pC=5000 the close must exceed
                    // 5001, and the new brick then spans 5000 to 5001.
                    if ((C[i] > pC[i] * (1 + N / 100)))
                    {
                        pC[i] = pC[i - 1] * (1 + N / 100); //收盘价数值上涨N%
                        pO[i] = pC[i - 1];                 //开盘价数值=之前收盘价数值
                    }
                    if ((C[i] < pO[i] / (1 + N / 100)))
                    {
                        pO[i] = pO[i - 1] / (1 + N / 100); //开盘价数值下跌N%
                        pC[i] = pO[i - 1];                  //收盘价数值=之前开盘价数值
                    }
                    // A value unchanged since bar i-k has count k here. REF(..., count+1)
                    // therefore lands on the bar before that run began.
                    if (pO[i] == pO[i - 1]) //开盘价数值连续相等
                        pOCount[i] = pOCount[i - 1] + 1;
                    if (pC[i] == pC[i - 1]) //收盘价数值连续相等
                        pCCount[i] = pCCount[i - 1] + 1;
                }
            }
            DataArray REFpO = REF(pO, pOCount + 1); //pO值连续相等后，产生的另一值；RENKO图上保持不变的pO值
            DataArray REFpC = REF(pC, pCCount + 1); //pC值连续相等后，产生的另一值；RENKO图上保持不变的pC值
            // A bar is drawn red where the close value before the current run equals the current
            // open, as after an up step. It is drawn green where the earlier open equals the
            // current close.
            DataArray XV1 = STICKLINE(REFpC==pO, pC, pO, 8, 1); //涨勿跳拉阳线 
            XV1.SetAttrs("COLORRED,BRUSH#FF0000");
            DataArray XV2 = STICKLINE(REFpO == pC, pC, pO, 8, 1); //跌勿跳拉阴线
            XV2.SetAttrs("COLORGREEN,BRUSH#00FF00");

            return new IndicatorPackage(new DataArray[] { XV1, XV2 }, "");
        }

        public override string LongName
        {
            get
            {
                return "砖型图";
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
