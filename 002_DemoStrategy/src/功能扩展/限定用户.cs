/*
 * Stops the strategy when the running futures account is not on a fixed allow-list. OnStart fills
 * the list, and each tick calls CheckAvalidUser until bAlreadyCheck turns true; that flag is set
 * only on a mismatch, so a listed account is looked up again on every tick.
 */
using System;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Security;
using DevelopLibrary.Serialization;
using DevelopLibrary.Enums;
using System.Collections.Generic;

namespace DemoStrategy.功能扩展
{
    public class 限定用户 : EventStrategyBase
    {
        /// <summary>
        /// Entries are "BrokerID,InvestorID" strings, because CheckAvalidUser joins the account's
        /// two IDs with a comma and needs an exact match.
        /// </summary>
        List<string> AvalidUserList = new List<string>();
        public override void OnStart()
        {
            AvalidUserList.Add("00001,123456");
            AvalidUserList.Add("00002,223256");
        }

        bool bAlreadyCheck = false;

        public override void OnTick(TickData td)
        {
            //在OnTick中驱动
            if (!bAlreadyCheck)
            {
                CheckAvalidUser();
            }
        }

        private void CheckAvalidUser()
        {
            //查询期货资金账号信息
            FuturesInvestor investor = GetFuturesInvestor();
            //判定
            if (!AvalidUserList.Contains(investor.BrokerID + "," + investor.InvestorID))
            {
                //若不合法，将bAlreadyCheck设置为True，这样这个函数在被执行的时候，直接就不执行了
                bAlreadyCheck = true;
                //并停止策略执行
                Stop();
            }
        }
    }
}
