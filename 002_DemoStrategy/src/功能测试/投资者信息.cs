using DevelopLibrary.DevelopAPI;

namespace DemoStrategy.功能测试
{
    public class 投资者信息 : EventStrategyBase
    {
        public override void OnStart()
        {
            // Reads the investor for the logged-in account once, when the strategy starts.
            FuturesInvestor futuresInvestor = GetFuturesInvestor();

            PrintLine("投资都姓名：" + futuresInvestor.InvestorName);
        }
    }
}
