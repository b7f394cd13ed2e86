/*
 * Loads history at start, then cuts out the close prices that fall between two fixed timestamps by
 * scanning the bar times from both ends.
 */
using System;
using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 指定时间截数据 : EventStrategyBase
    {
        private static System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;

        public override void OnStart()
        {
            PrintLine("加载前长度：" + C.Length);
            LoadHisData();
            PrintLine("加载后长度：" + C.Length);

            DateTime beginDT = new DateTime(2014, 9, 10, 9, 30, 0);
            DateTime endDT = new DateTime(2014, 9, 15, 15, 15, 0);

            DataArray da = GetPartClose(beginDT, endDT);
        }

        /// <summary>
        /// Scans OLEDATE forward for the first bar at or after beginDT and backward for the last
        /// bar at or before endDT, comparing OLE automation dates, then copies the closes between
        /// those two bars inclusive.
        /// </summary>
        private DataArray GetPartClose(DateTime beginDT, DateTime endDT)
        {
            int beginIndex = int.MaxValue;
            int endIndex = int.MinValue;

            int i = 0;
            while (i < OLEDATE.Length)
            {
                if (OLEDATE[i] >= beginDT.ToOADate())
                {
                    beginIndex = i;
                    break;
                }
                else
                    i++;
            }

            i = OLEDATE.Length-1;
            while (i > -1)
            {
                if (OLEDATE[i] <= endDT.ToOADate())
                {
                    endIndex = i;
                    break;
                }
                else
                    i--;
            }

            // If no bar reaches beginDT, beginIndex stays int.MaxValue and an empty DataArray
            // comes back; indices 3 and 7 copy 7-3+1=5 closes.
            if (endIndex > beginIndex)
            {
                double[] ds = new double[endIndex - beginIndex + 1];
                
                Array.Copy(CLOSE.Data, beginIndex, ds, 0, endIndex - beginIndex + 1);
                return ds;
            }
            else
                return new DataArray();
        }

    }
}
