/*
 * Computes a windowed oscillator on closing prices. For each bar past the warm-up, the last n + 2m
 * closes are copied into a buffer. For each offset k, exponentials of the relative gap between
 * buffer[k] and m values forward and backward from buffer[m-1+k] are summed, once with a positive
 * exponent and once with a negative one. Forward/backward ratios are chained into two cumulative
 * products and normalised by their sums. The bar's value is the difference of the first terms,
 * scaled by one million.
 */
using System;
using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;

namespace 扩展微指标
{
    public class MovingMiniMax : IndicatorBase
    {
        public double M = 0, N = 0;

        public MovingMiniMax()
        {
            this.AddParam("M", "20", "0", "500", "");
            this.AddParam("N", "300", "10", "1000", "");
        }

        public override IndicatorPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
            DataArray data = (this.C.Clone()) as DataArray;

            int dataLength = this.C.Length;
            DataArray MM = new DataArray(new double[dataLength]);
            int m = (int)M;
            int n = (int)N;
            // With the defaults M=20 and N=300 the window is 340 closes. Because the test below is
            // a strict greater-than, bar 341 is the first to get a value, and earlier bars keep 0.
            int arrLength = n + 2 * m;
            double[] arrTemp = new double[arrLength];
            double[] arrFenzi = new double[n];
            double[] arrFenmu = new double[n];
            for (int j = 0; j < dataLength; j++)
            {
                if (j > arrLength)
                {
                    for (int i = 0; i < arrLength; i++)
                    {
                        arrTemp[i] = data[j - arrLength + 1 + i];
                    }
                    double SumFenzi = 0;
                    double SumFenmu = 0;
                    double[] Ni = new double[n];
                    double[] Mi = new double[n];
                    for (int k = 0; k < n; k++)
                    {
                        double left = 0;
                        double right = 0;
                        double Left = 0;
                        double Right = 0;
                        for (int kx = 0; kx < m; kx++)
                        {
                            // 2(a−b)/(a+b) is the gap relative to the pair's mean: 102 against 98
                            // gives 0.04. This makes the exponentials independent of the price
                            // level.
                            left += Math.Exp(2 * (arrTemp[m - 1 + k + kx] - arrTemp[k]) / (arrTemp[m - 1 + k + kx] + arrTemp[k]));
                            right += Math.Exp(2 * (arrTemp[m - 1 + k - kx] - arrTemp[k]) / (arrTemp[m - 1 + k - kx] + arrTemp[k]));
                            Left += Math.Exp(-2 * (arrTemp[m - 1 + k + kx] - arrTemp[k]) / (arrTemp[m - 1 + k + kx] + arrTemp[k]));
                            Right += Math.Exp(-2 * (arrTemp[m - 1 + k - kx] - arrTemp[k]) / (arrTemp[m - 1 + k - kx] + arrTemp[k]));
                        }
                        double lef = left / (left + right);
                        double rig = right / (left + right);
                        double le = Left / (Left + Right);
                        double ri = Right / (Left + Right);
                        if (k == 0)
                        {
                            arrFenzi[0] = 1;
                            arrFenmu[0] = 1;
                        }
                        else
                        {
                            // rig/lef reduces to right/left, and ri/le to Right/Left. So
                            // arrFenzi[k] is the product of those ratios over offsets 1..k, seeded
                            // with 1.
                            arrFenzi[k] = rig / lef * arrFenzi[k - 1];
                            arrFenmu[k] = ri / le * arrFenmu[k - 1];
                        }
                        SumFenzi += arrFenzi[k];
                        SumFenmu += arrFenmu[k];
                    }
                    for (int k = 0; k < n; k++)
                    {
                        Ni[n - 1 - k] = arrFenzi[k] / SumFenzi;
                        Mi[n - 1 - k] = arrFenmu[k] / SumFenmu;
                    }
                    // Ni[n-1] is arrFenzi[0]/SumFenzi, and arrFenzi[0] is 1, so the value is
                    // (1/SumFenzi − 1/SumFenmu)·10⁶. Sums of 4 and 5 give 50000.
                    MM[j] = (Ni[n - 1] - Mi[n - 1]) * 1000 * 1000;
                }  
            }
            MM.Name = "MovingMiniMax";
            MM.SetAttrs("COLORSTICK");
            return new IndicatorPackage(new DataArray[] { MM }, "");
        }

        public override string LongName
        {
            get
            {
                return "量子理论指标";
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
