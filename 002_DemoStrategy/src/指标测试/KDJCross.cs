/*
 * On each bar open, recomputes KDJ over the strategy's own data, splits the history into waves at
 * the K/D crossings, then prints short lists of each wave's extremes. CalcKDJ walks from the
 * newest bar to the oldest: after a crossing it tracks the highest or lowest K, J, high or low
 * price and candle-body edge until the next older crossing, where it appends them to the peak or
 * trough lists. ClearCacheList must run first because CalcKDJ only appends, and the lists end up
 * newest wave first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using 内置微指标.动量;

namespace DemoStrategy.指标测试
{
    public class KDJCross : EventStrategyBase
    {
        /// <summary>
        /// Its N, M1 and M2 are set in OnStart to 9, 3, 3, matching the KDJ(9,3,3) pane added to
        /// the chart.
        /// </summary>
        private KDJ kdj = new KDJ();

        /// <summary>
        /// The four peak lists are filled together, so entry n in each describes the same wave; the
        /// four trough lists work the same way. The real lists hold candle-body extremes (open or
        /// close) rather than wick prices.
        /// </summary>
        private List<Double> kPeakList = new List<Double>();
        private List<Double> jPeakList = new List<Double>();
        private List<Double> highPeakList = new List<Double>();
        private List<Double> realPeakList = new List<double>();
        private List<Double> kTroughList = new List<Double>();
        private List<Double> jTroughList = new List<Double>();
        private List<Double> lowTroughList = new List<Double>();
        private List<Double> realTroughList = new List<double>();

        /// <summary>
        /// Set up in OnStart with a one-minute cycle and loaded history; OnBarOpen runs CalcKDJ on
        /// this strategy, not on evmin1.
        /// </summary>
        private EventStrategyBase evmin1 = null;

        public override void OnStart()
        {
            CreateChart("Main;KDJ(9,3,3)");            // 建立主窗体，在下面展示kdj指标。
            kdj.N = 9;
            kdj.M1 = 3;
            kdj.M2 = 3;

            evmin1 = CreateSymbolData(SYMBOL);
            evmin1.DataCycle = new DataCycle(EnumDataCycle.MINUTE, 1);
            evmin1.DataProvider.DataCycle = this.DataCycle;
            evmin1.LoadHisData();

        }

        public override void OnBarOpen(TickData td)
        {
            // Clearing first keeps waves from earlier bars out of this bar's printout.
            ClearCacheList();
            CalcKDJ(this);

            Print("K波峰序列：");
            // Reads the first four entries, or as many as there are.
            for (int i = 0; i < 4 && i < kPeakList.Count; i++)
                Print(kPeakList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("J波峰序列：");
            for (int i = 0; i < 4 && i < jPeakList.Count; i++)
                Print(jPeakList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("H波峰序列：");
            for (int i = 0; i < 4 && i < highPeakList.Count; i++)
                Print(highPeakList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("r波峰序列：");
            // Walks from the end of the list, i.e. the oldest waves, over up to five entries.
            for (int i = realPeakList.Count - 1; i >= realPeakList.Count - 1 - 4 && i >= 0; i--)
                Print(realPeakList[i].ToString("N3") + "  ");
            PrintLine(" ");

            Print("K波谷序列：");
            // Like the r peak loop, this one starts at the oldest recorded trough: with 7 entries
            // it prints indices 6 down to 2.
            for (int i = kTroughList.Count - 1; i >= kTroughList.Count - 1 - 4 && i >= 0; i--)
                Print(kTroughList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("J波谷序列：");
            for (int i = 0; i < 4 && i < jTroughList.Count; i++)
                Print(jTroughList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("H波谷序列：");
            for (int i = 0; i < 4 && i < lowTroughList.Count; i++)
                Print(lowTroughList[i].ToString("N3") + "  ");
            PrintLine(" ");
            Print("r波谷序列：");
            for (int i = 0; i < 4 && i < realTroughList.Count; i++)
                Print(realTroughList[i].ToString("N3") + "  ");
            PrintLine(" ");
        }


        private void CalcKDJ(EventStrategyBase ev)
        {
            IndicatorPackage ip = kdj.Run(ev.DataProvider);
            DataArray k = ip["K"];
            DataArray d = ip["D"];
            DataArray j = ip["j"];

            // union is 1 on bars where CROSS(k, d) fires, -1 where CROSS(d, k) fires and 0
            // elsewhere; the loop below reads it this way.
            DataArray left = IndicatorBase.CROSS(k, d);
            DataArray right = -1 * IndicatorBase.CROSS(d, k);

            DataArray union = left + right;

            // Both flags start false, so bars newer than the newest crossing are never tracked;
            // NaN in peakK marks that no crossing has been met yet, so that first crossing records
            // nothing.
            bool waveUp = false;
            bool waveDown = false;
            Double peakK = Double.NaN;
            Double peakJ = Double.NaN;
            Double peakH = Double.NaN;

            Double troughL = Double.NaN;

            Double peakR = Double.NaN;

            // Example with union oldest-to-newest [0,1,0,0,-1,0,0]: i=6,5 are skipped; i=4 is the
            // first crossing, records nothing and starts tracking maxima; i=3,2 update them; i=1
            // appends the maxima of bars 2-3 as one peak; bar 0 is tracked but never recorded
            // because no older crossing follows.
            for (int i = union.Length - 1; i >= 0; i--)
            {
                if (union[i] == 1)   // 方向改变
                {
                    if (!Double.IsNaN(peakK))
                    {
                        // peakH still at MinValue means no bar lay between this crossing and the
                        // previous one in the scan; MaxValue means the previous one was also a 1,
                        // so no peak was tracked. Either way the crossing bar's own values are
                        // recorded.
                        if (peakH == Double.MinValue || peakH == Double.MaxValue)
                        {
                            kPeakList.Add(k[i]);
                            jPeakList.Add(j[i]);
                            highPeakList.Add(ev.H[i]);
                            realPeakList.Add(Math.Max(ev.O[i], ev.C[i]));
                        }
                        else
                        {
                            kPeakList.Add(peakK);
                            jPeakList.Add(peakJ);
                            highPeakList.Add(peakH);
                            realPeakList.Add(peakR);
                        }
                    }
                    waveUp = false;
                    waveDown = true;
                    // MaxValue sentinels let the first tracked bar replace them; the older bars
                    // scanned next are tracked for minima as a trough.
                    peakK = Double.MaxValue;
                    peakJ = Double.MaxValue;
                    peakH = Double.MaxValue;

                    troughL = Double.MaxValue;

                    peakR = Double.MaxValue;
                }
                else if (union[i] == -1) // 方向改变
                {
                    if (!Double.IsNaN(peakK))
                    {
                        // The same fallback as for peaks, tested on troughL instead of peakH.
                        if (troughL == Double.MinValue || troughL == Double.MaxValue)
                        {
                            kTroughList.Add(k[i]);
                            jTroughList.Add(j[i]);
                            lowTroughList.Add(ev.L[i]);
                            realTroughList.Add(Math.Min(ev.O[i], ev.C[i]));
                        }
                        else
                        {
                            kTroughList.Add(peakK);
                            jTroughList.Add(peakJ);
                            lowTroughList.Add(troughL);
                            // peakK, peakJ and peakR are shared between both wave kinds; in a down
                            // wave they hold minima, so they land in the trough lists here.
                            realTroughList.Add(peakR);
                        }
                    }

                    waveUp = true;
                    waveDown = false;

                    // MinValue sentinels start a search for maxima over the older bars scanned
                    // next.
                    peakK = Double.MinValue;
                    peakJ = Double.MinValue;
                    peakH = Double.MinValue;

                    troughL = Double.MinValue;

                    peakR = Double.MinValue;
                }
                else
                {
                    if (waveUp)
                    {
                        if (k[i] > peakK)
                            peakK = k[i];
                        if (j[i] > peakJ)
                            peakJ = j[i];
                        if (ev.H[i] > peakH)
                            peakH = ev.H[i];

                        // r is the top of the candle body, ignoring the upper shadow.
                        Double r = Math.Max(ev.O[i], ev.C[i]);
                        if (r > peakR)
                            peakR = r;
                    }
                    else if (waveDown)
                    {
                        if (k[i] < peakK)
                            peakK = k[i];
                        if (j[i] < peakJ)
                            peakJ = j[i];
                        if (ev.L[i] < troughL)
                            troughL = ev.L[i];

                        // Here r is the bottom of the body, and peakR follows the lowest one.
                        Double r = Math.Min(ev.O[i], ev.C[i]);
                        if (r < peakR)
                            peakR = r;
                    }
                }
            }
        }

        private void ClearCacheList()
        {
            kPeakList.Clear();
            jPeakList.Clear();
            highPeakList.Clear();
            realPeakList.Clear();
            kTroughList.Clear();
            jTroughList.Clear();
            lowTroughList.Clear();
            realTroughList.Clear();
        }
    }
}
