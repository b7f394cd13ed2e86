/*
 * Requests the futures and securities accounts from the server on start; OnFuturesAccount and
 * OnSecurityAccount receive the results and print the available funds.
 */
using System.Windows;
using DevelopLibrary;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 从服务器查询资金 : EventStrategyBase
    {
        public override void OnStart()
        {
            GetFuturesAccountFromServer("");
            GetSecurityAccountFromServer("");
        }
        public override void OnFuturesAccount(FuturesAccount FA)
        {
            PrintLine("可用资金" + FA.Available);
        }
        public override void OnSecurityAccount(SecurityAccount SA)
        {
            PrintLine("可用资金" + SA.Available);
        }

    }
}
