/*
 * When the strategy stops after more than 500 ticks, every tick it holds, from index 0 to
 * TICKCOUNT - 1, is copied into a FuturesData record. The whole list is then written in one call
 * to a file named after SYMBOL, with the TICK1 extension, in a fixed folder. A run of 500 ticks or
 * fewer writes nothing.
 */
using System.Collections.Generic;
using System.Windows;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;
using DevelopLibrary.DataClient;

namespace DemoStrategy.功能扩展
{
    public class 保存行情历史 : EventStrategyBase
    {
       
        public override void OnStop()
        {
            if (TICKCOUNT > 500)//表示运行了一个交易日
            {
                // The full list is built in memory before anything is written, so memory use grows
                // with the number of ticks in the session.
                List<FuturesData> mydata = new List<FuturesData>();

                for (int i = 0; i < TICKCOUNT; i++)
                {
                    TickData mytick = GetTickData(i);
                    FuturesData myfd = new FuturesData();
                    myfd.TradeDay = mytick.TradingDay;
                    myfd.UpdateTime = mytick.UpdateTime;
                    myfd.UpdateMillisec = mytick.UpdateMillisec;

                    // CLOSE and ADJCLOSE both take the last traded price, with no adjustment
                    // applied.
                    myfd.CLOSE = mytick.LastPrice;
                    myfd.ADJCLOSE = mytick.LastPrice;
                    myfd.OPEN = mytick.Open;
                    myfd.HIGH = mytick.High;
                    myfd.LOW = mytick.Low;
                    myfd.VOLUME = mytick.Volume;
                    myfd.BIDPRICE1 = mytick.BidPrice1;
                    myfd.ASKPRICE1 = mytick.AskPrice1;
                    myfd.BIDVOL1 = mytick.BidVolume1;
                    myfd.ASKVOL1 = mytick.AskVolume1;
                    myfd.OPENINTEREST = mytick.OpenInterest;
                    myfd.PRECLOSEPRICE = mytick.PreClosePrice;
                    myfd.PREOPENINTEREST = mytick.PreOpenInterest;
                    myfd.PRESETTLEMENTPRICE = mytick.PreSettlementPrice;
                    myfd.UPPERLIMITPRICE = mytick.UpperLimitPrice;
                    myfd.LOWERLIMITPRICE = mytick.LowerLimitPrice;
                    myfd.OPENPRICE = mytick.OpenPrice;
                    myfd.AVERAGEPRICE = mytick.AveragePrice;
                    myfd.PRECLOSEPRICE = mytick.PreClosePrice;
                    myfd.HIGHESTPRICE = mytick.HighestPrice;
                    myfd.LOWESTPRICE = mytick.LowestPrice;
                    myfd.PREDELTA = mytick.PreDelta;
                    myfd.CURRDELTA = mytick.CurrDelta;

                    mydata.Add(myfd);
                }

                // Guards the write so an empty list never reaches WriteFuturesData.
                if (mydata.Count > 0)
                {
                    string path = @"D:\Data\FuturesHisData\TICK1\" + SYMBOL + ".TICK1";
                    FuturesDataTrans.WriteFuturesData(path, mydata);
                }

            }
            
         
        }
    }
}
