/*
 * On start, prints name, investor ID, broker, login status and IP for every multi-account key; on
 * stop, prints the same fields only for trade-selected keys that are also multi-account keys.
 */
using System;
using System.Linq;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.功能测试
{
    public class 多账户用户信息 : EventStrategyBase
    {
          int clc = 0;
        public override void OnStart()
        {
            foreach (string s in MULTIFUTURESUSERKEY)
            {
                MultiUserInfo multiUserInfo = GetMultiUserByKey(s);

                // Each field goes through Print with a trailing tab, so the fields run together on
                // one line instead of being split by PrintLine.
                Print(multiUserInfo.UserName + "\t");
                Print(multiUserInfo.InvestorID + "\t");
                Print(multiUserInfo.BrokerName + "\t");
                Print(multiUserInfo.LoginStatus + "\t");
                Print(multiUserInfo.IP + "\t");

            }
        }

        public override void OnStop()
        {
            foreach (string s in TRADESELECTEDUSERKEY)
            {
                // A selected key is looked up only when MULTIFUTURESUSERKEY also contains it, so
                // selected keys outside that set print nothing.
                if (MULTIFUTURESUSERKEY.Contains(s))
                {
                    MultiUserInfo multiUserInfo = GetMultiUserByKey(s);

                    Print(multiUserInfo.UserName + "\t");
                    Print(multiUserInfo.InvestorID + "\t");
                    Print(multiUserInfo.BrokerName + "\t");
                    Print(multiUserInfo.LoginStatus + "\t");
                    Print(multiUserInfo.IP + "\t");
                }
            }
        }
    }
}
