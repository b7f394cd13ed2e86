using System;
using System.Linq;
using DevelopLibrary.DevelopAPI;
using System.Data;

namespace DemoStrategy.功能测试
{
    //根据持仓量排行出主力合约
    //1、识别当前合约
    //2、在OnTradeMarketData事件服务函数中，判断是否有持仓量更大的品种，如果有，则替换为新的主力合约
    public class 查主力合约 : EventStrategyBase
    {
        [Parameter(Display = "品种", Description = "", Category = "参数")]
        string Product = "IF";//识别品种

        /// <summary>
        /// Starts at the lowest double so the first tick received always becomes the main contract.
        /// </summary>
        double maxOpenInterest = double.MinValue;//最大持仓量

        string mainInstrumentID = null;//当前主力合约

        public override void OnStart()
        {
            //查出所有合约
            DataRow[] drs = Global.dtInstruments.Select("产品代码='" + (Product ?? "").Replace("'", "''") + "' and 是否自定义=false");

            for (int i = 0; i < drs.Length; i++)
                SubTradeMarketData(drs[i]["合约"].ToString());
        }

        public override void OnTradeMarketData(TickData td)
        {
            PrintLine("查询合约为" + td.InstrumentID + ",持仓量为" + td.OpenInterest);

            // The main contract's own drops lower the mark; only a strictly larger open interest
            // switches contracts, so ties keep the earlier one.
            if (td.InstrumentID == mainInstrumentID && td.OpenInterest < maxOpenInterest) maxOpenInterest = td.OpenInterest;
            if (td.OpenInterest > maxOpenInterest)
            {
                maxOpenInterest = td.OpenInterest;
                mainInstrumentID = td.InstrumentID;
                PrintLine("主力合约调整为" + td.InstrumentID + ",持仓量为" + td.OpenInterest);
                // Publishes the result through a global value that other strategies can read.
                IndicatorBase.SetGlobalValue("MainInstrumentID", td.InstrumentID);
            }
        }
    }
}
