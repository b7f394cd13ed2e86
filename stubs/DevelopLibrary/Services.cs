// Stand-in for the platform services a strategy calls: messages, dialogs, sounds, mail, charts,
// windows, accounts, other contracts and pushed data. Each prints a tagged line of what it did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;

namespace DevelopLibrary.DevelopAPI
{
    public partial class EventStrategyBase
    {
        private static Platform P { get { return Platform.Current; } }

        public void ShowMessage(string text) { P.Log("message", text); }
        /// <summary>Prints the question and reads one answer line: y or yes is true.</summary>
        public bool ShowConfirmDialog(string text)
        {
            P.Log("dialog", text);
            string answer = P.In.ReadLine();
            return answer != null && (answer.Trim().Equals("y", StringComparison.OrdinalIgnoreCase) || answer.Trim().Equals("yes", StringComparison.OrdinalIgnoreCase));
        }
        public void PlaySound(EnumSoundType sound) { P.Log("sound", sound.ToString()); }
        public void PlaySound(SoundType sound) { P.Log("sound", sound.ToString()); }
        public void SendMail(string to, string subject, string body) { P.Log("mail", to + " | " + subject + " | " + body); }
        public void SendQQ(string text, string target) { P.Log("qq", (target == "" ? "(all)" : target) + " | " + text); }

        public void CreateChart() { CreateChart(""); }
        public void CreateChart(string layout) { P.Log("chart", "create " + SYMBOL + " " + layout); }
        public void DrawText(double x, double y, string text) { P.Log("chart", "text " + Stamp(x) + " " + y + " " + text); }
        public void DrawImage(double x, double y, EnumDrawImageType image) { P.Log("chart", "image " + Stamp(x) + " " + y + " " + image); }
        public void DrawImage(double x, double y, DrawImageType image) { P.Log("chart", "image " + Stamp(x) + " " + y + " " + image); }
        private static string Stamp(double oleDate) { return double.IsNaN(oleDate) ? "NaN" : DateTime.FromOADate(oleDate).ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>Shows the strategy's window while the replay goes on.</summary>
        public void PopupForm(Form form) { P.ShowForm(form); }

        /// <summary>The line named lineName that the user drew on symbol's chart (lines.csv), or null.</summary>
        public LineKB GetTradeLine(string symbol, string lineName)
        {
            var r = P.Csv("lines.csv").FirstOrDefault(x => x[0] == lineName && x[1] == symbol);
            if (r == null) return null;
            return new LineKB(() => DATE)
            {
                Name = r[0], T1 = DateTime.Parse(r[2], CultureInfo.InvariantCulture), Y1 = Platform.Num(r[3]),
                T2 = DateTime.Parse(r[4], CultureInfo.InvariantCulture), Y2 = Platform.Num(r[5])
            };
        }

        // ---- accounts (account.csv: UserID,BrokerID,InvestorID,InvestorName,Available) --------
        private string[] User(int i) { return i < P.Accounts.Count ? P.Accounts[i] : new[] { "", "", "", "", "0" }; }
        public FuturesAccount GetFuturesAccount()
        {
            var u = User(0);
            return new FuturesAccount { UserID = u[0], BrokerID = u[1], InvestorID = u[2], Available = P.Broker.Available };
        }
        public void GetFuturesAccountFromServer(string user) { var a = GetFuturesAccount(); P.Post("OnFuturesAccount", () => OnFuturesAccount(a)); }
        public void GetSecurityAccountFromServer(string user)
        {
            var a = new SecurityAccount { UserID = User(0)[0], Available = P.Broker.Available };
            P.Post("OnSecurityAccount", () => OnSecurityAccount(a));
        }
        public FuturesInvestor GetFuturesInvestor() { var u = User(0); return new FuturesInvestor { BrokerID = u[1], InvestorID = u[2], InvestorName = u[3] }; }
        /// <summary>Keys of the logged-in futures accounts: "BrokerID-UserID".</summary>
        public List<string> MULTIFUTURESUSERKEY { get { return P.Accounts.Select(a => a[1] + "-" + a[0]).ToList(); } }
        /// <summary>The accounts selected for trading: the first logged-in one.</summary>
        public List<string> TRADESELECTEDUSERKEY { get { return MULTIFUTURESUSERKEY.Take(1).ToList(); } }
        public MultiUserInfo GetMultiUserByKey(string key)
        {
            var a = P.Accounts.FirstOrDefault(x => x[1] + "-" + x[0] == key);
            return a == null ? null : new MultiUserInfo { UserName = a[3], InvestorID = a[2], BrokerName = a[1], LoginStatus = "已登录", IP = "127.0.0.1" };
        }
        /// <summary>Set for a securities contract (SSE/SZSE), null for futures.</summary>
        public Instrument SECURITY
        {
            get { var i = INSTRUMENT; return i.ExchangeID == EnumExchange.SSE || i.ExchangeID == EnumExchange.SZSE ? i : null; }
        }
        public DateTime CZCETIME { get { return Now; } }
        public DateTime DCETIME { get { return Now; } }
        public DateTime FFEXTIME { get { return Now; } }
        public DateTime INETIME { get { return Now; } }
        public DateTime SHFETIME { get { return Now; } }

        // ---- other contracts ------------------------------------------------------------------
        /// <summary>A strategy object bound to another contract, in this strategy's cycle.</summary>
        public EventStrategyBase CreateSymbolData(string symbol) { return CreateSymbolData(symbol, DataCycle.CycleBase, DataCycle.Repeat); }
        public EventStrategyBase CreateSymbolData(string symbol, EnumDataCycle cycle, int repeat)
        {
            var s = new EventStrategyBase();
            s.Bind(symbol, new DataCycle(cycle, repeat));
            return s;
        }
        /// <summary>Runs a child strategy on symbol; it has its own life cycle.</summary>
        public void AddEventStrategy(string symbol, EventStrategyBase child)
        {
            child.Bind(symbol, DataCycle);
            P.AddStrategy(child);
        }
        public void RemoveEventStrategy(EventStrategyBase child) { P.RemoveStrategy(child); }
        public void SubTradeMarketData(string symbol) { P.Subscribe(this, symbol, true); }
        public void UnsubscribeMarketData(string symbol) { P.Subscribe(this, symbol, false); }

        public DataArray GetTickData(EnumTickDataType field)
        {
            Func<TickData, double> f;
            switch (field)
            {
                case EnumTickDataType.VOLUME: f = t => t.Volume; break;
                case EnumTickDataType.BIDPRICE1: f = t => t.BidPrice1; break;
                case EnumTickDataType.ASKPRICE1: f = t => t.AskPrice1; break;
                case EnumTickDataType.OPENINTEREST: f = t => t.OpenInterest; break;
                default: f = t => t.LastPrice; break;
            }
            return new DataArray(Common.Feed.LiveTicks.Select(f).ToArray());
        }

        /// <summary>Index of the bar that holds the time "yyyyMMdd HH:mm:ss.fff", or -1 before the first bar.</summary>
        public int DATE2BAR(string time)
        {
            var t = DateTime.ParseExact(time, "yyyyMMdd HH:mm:ss.fff", CultureInfo.InvariantCulture).ToOADate();
            var dates = DataProvider["DATE"];
            for (int i = dates.Length - 1; i >= 0; i--) if (dates[i] <= t) return i;
            return -1;
        }
        public DateTime ConvertToDateTime(string date, string time)
        {
            return DateTime.ParseExact(date + " " + time, "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        /// <summary>The bars whose time lies in [from, to].</summary>
        public List<BarData> GetBarDataList(DateTime from, DateTime to)
        {
            return Common.Bars.Where(b => b.Start >= from && b.Start <= to).Select(b => new BarData
            {
                CurDateTime = b.Start, Open = b.Open, High = b.High, Low = b.Low, Close = b.Close, Volume = b.Vol, OpenInterest = b.Last.OpenInterest
            }).ToList();
        }
    }
}
