/*
 * Three chart indicators for spread trading. SPREAD and SPREADInclement each fetch a second
 * contract's provider through a ProdCode parameter on their first Run. They load its history and
 * the chart's own history with the same cycle, rebuild the shorter close series through
 * AdjustDateTime against the longer one's dates, and subtract. SPREAD recomputes the whole spread
 * on every call and prints how long that took. SPREADInclement keeps the spread in a list after
 * the first call and afterwards only appends or rewrites its last value. SAMENAME returns a flag
 * series that is 1 when the chart's CODE equals a chosen contract code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevelopLibrary.DataProvider;
using DevelopLibrary.DevelopAPI;


/*********************************************************************************
 * 本章节用于集中展示一些套利思路经常会用到的微指标，
 * 如价差、夹带手续费价差、同名合约等各类套利思路经常遇到的东东。
 * 
 * 说明:
 * T脚本中可以引用 DevelopAPI 中的Indicatorbase 基类，以上为demo_assembly中所演示的
 * 各类引用方法与运算方法。支持在线编写与下载编译一体化，也可以通过本地C#集成开发
 * 环境，在添加导入相关引用也可以编写，不过会插件式动态生成到Document->DemoIndicator
 * 文件夹中。
 * 
 */

namespace 扩展微指标.套利
{
    /// <PROGRAM>  
    /// <CONTENT> 
    /// 名称: 价差
    /// 日期:2013年9月11日
    /// 说明: T版 demo演示(必须主力合约以及远月合约同时加载)
    /// 
    /// 特别注意：C#一类的高级语言一行语句种可以写很多语句，T语言不支持
    ///           一行多句。T语言的每一句共用一个矩阵指针，一句的结束(通知
    ///           赋值)则整个矩阵指针会自动恢复到队列最前面排队等候的数据进行
    ///           运算。
    ///           在C#里需要for循环或自己控制指针的地方，T语言一句代表含义。
    /// </CONTENT>  
    /// </PROGRAM> 
    public class SPREAD : IndicatorBase                                                    //所有微指标或公式都必须继承 IndicatorBase。
    {
        /// <summary>
        /// Provider of the FORWARD contract, assigned on the first Run and reused on later calls;
        /// isLoadHis is what tells Run it has been set.
        /// </summary>
        DevelopLibrary.DataProvider.CommonDataProvider cdp;
        public string RECENT = "";                                                         //近月合约
        public string FORWARD = "";                                                        //远月合约
        /// <summary>
        /// Guards the one-time history load so later calls do not fetch the provider and load 2000
        /// bars again.
        /// </summary>
        private bool isLoadHis = false;
        public SPREAD()                                                                    //构造函数定义参数，假设是 IF1302IF1303 这个组合
        {
            // Only FORWARD is registered as a parameter; the chart's own provider supplies the
            // near-month side.
            AddParam("FORWARD", "IF1302", "0", "0", "", IndicatorParamType.ProdCode);      //远月参数 ProdCode类型可方便检索系统内任意合约 
        }
        public override IndicatorPackage Run(IDataProvider DP)
        {
            // The timer wraps the whole calculation, which is repeated in full on every call, and
            // its duration is printed just before returning.
            HiPerfTimer.Start();
            this.DataProvider = DP;                                                        //复制DP这个行情引用指针
            DataArray recentDate, forwardDate;
            DataArray recentClose, forwardClose;
            DataArray spreadClose;
            if (!isLoadHis)
            {
                // The cast result is used without a null check, so FORWARD must name a contract
                // that DataManager returns as a CommonDataProvider.
                cdp = (this.DataProvider.DataManager[this.FORWARD] as DevelopLibrary.DataProvider.CommonDataProvider);
                // The cycle is copied before LoadHisData, which is passed cdp.DataCycle, so both
                // loads use the chart's cycle.
                cdp.DataCycle = this.DataProvider.DataCycle;                               //继承上一个DP的Cycle
                cdp.LoadHisData(Global.DataPath, cdp.DataCycle, 2000);                     //远期合约必须单独加载下
                (this.DataProvider as CommonDataProvider).LoadHisData(Global.DataPath, this.DataProvider.DataCycle, 2000);
                isLoadHis = true;
            }
            // Arrays are rebuilt from both providers on every call, so bars that arrived since the
            // last call are included.
            forwardDate = new DataArray(cdp["DATE"]);                                     //拿到远期合约从开始以来的日期数据
            forwardClose = new DataArray(cdp["CLOSE"]);                                   //拿到远期合约从开始以来的收盘价
            recentDate = new DataArray(this.DataProvider["DATE"]);
            recentClose = new DataArray(this.DataProvider["CLOSE"]);
            // The longer series' dates are passed first, then the shorter series' own dates and
            // closes, and the result replaces the shorter close series. With 2000 near closes and
            // 1990 far closes, only the far side is rebuilt. When the lengths are equal, this step
            // is skipped.
            if (recentClose.Length > forwardClose.Length)
            {
                forwardClose = new DataArray(AdjustDateTime(recentDate.Data, forwardDate.Data, forwardClose.Data));
            }
            else if (recentClose.Length < forwardClose.Length)
            {
                recentClose = new DataArray(AdjustDateTime(forwardDate.Data, recentDate.Data, recentClose.Data));
            }
            // Near minus far, so a positive value means the chart's contract is priced above
            // FORWARD.
            spreadClose = recentClose - forwardClose;
            HiPerfTimer.Stop();
            this.PrintLine("全量写法耗时:" + HiPerfTimer.Duration.ToString() + "毫秒");
            return new IndicatorPackage(new DataArray[] { spreadClose }, "");            //返回近远期的价格差
        }

        /// <summary>
        /// Both spread classes return this same LongName.
        /// </summary>
        public override string LongName
        {
            get { return "远近期价差"; }                                                     //此处可替换为中文
        }

        public override string Description
        {
            get { return ""; }
        }
    }

    /// <PROGRAM>  
    /// <CONTENT> 
    /// 名称: 价差
    /// 日期:2013年9月11日
    /// 说明: T版 demo演示(必须主力合约以及远月合约同时加载)
    /// 
    /// 特别注意：C#一类的高级语言一行语句种可以写很多语句，T语言不支持
    ///           一行多句。T语言的每一句共用一个矩阵指针，一句的结束(通知
    ///           赋值)则整个矩阵指针会自动恢复到队列最前面排队等候的数据进行
    ///           运算。
    ///           在C#里需要for循环或自己控制指针的地方，T语言一句代表含义。
    /// </CONTENT>  
    /// </PROGRAM> 
    public class SPREADInclement : IndicatorBase                                          //所有微指标或公式都必须继承 IndicatorBase。
    {
        /// <summary>
        /// Provider of the RECENT contract, loaded once and then read on every later call.
        /// </summary>
        DevelopLibrary.DataProvider.CommonDataProvider cdp;
        /// <summary>
        /// Spread history kept between calls; each Run returns it whole.
        /// </summary>
        public List<double> SpreadList = new List<double>();
        public string RECENT = "";                                                        //近月合约
        private bool isLoadHis = false;
        public SPREADInclement()                                                          //构造函数定义参数，假设是 IF1302IF1303 这个组合
        {
            // Here the parameter names the near contract and the chart's provider is the far side,
            // the reverse of SPREAD.
            AddParam("RECENT", "IF1508", "0", "0", "", IndicatorParamType.ProdCode);      //近月参数 ProdCode类型可方便检索系统内任意合约 
        }
        public override IndicatorPackage Run(IDataProvider DP)
        {
            this.DataProvider = DP;                                                        //复制DP这个行情引用指针

            DataArray recentDate, forwardDate;
            DataArray recentClose, forwardClose;
            DataArray spread;
            if (!isLoadHis)
            {
                cdp = (this.DataProvider.DataManager[this.RECENT] as DevelopLibrary.DataProvider.CommonDataProvider);
                cdp.DataCycle = this.DataProvider.DataCycle;                               //继承上一个DP的Cycle
                cdp.LoadHisData(Global.DataPath, cdp.DataCycle, 2000);                     //近期合约必须单独加载下
                (this.DataProvider as CommonDataProvider).LoadHisData(Global.DataPath, this.DataProvider.DataCycle, 2000);
                recentDate = new DataArray(cdp["DATE"]);                                  //拿到近期合约从开始以来的日期数据
                recentClose = new DataArray(cdp["CLOSE"]);                                //拿到近期合约从开始以来的收盘价
                forwardDate = new DataArray(this.DataProvider["DATE"]);
                forwardClose = new DataArray(this.DataProvider["CLOSE"]);
                if (forwardClose.Length > recentClose.Length)
                {
                    recentClose = new DataArray(AdjustDateTime(forwardDate.Data, recentDate.Data, recentClose.Data));
                }
                else if (forwardClose.Length < recentClose.Length)
                {
                    forwardClose = new DataArray(AdjustDateTime(recentDate.Data, forwardDate.Data, forwardClose.Data));
                }
                // Far minus near, the same order as the single-value update in the else branch, so
                // the list keeps one sign convention.
                spread = forwardClose - recentClose;
                // Seeds the list once with the aligned history.
                SpreadList.AddRange(spread.Data);
                isLoadHis = true;
            }
            else
            {
                // Later calls read only the last values of both providers, so no realignment is
                // done.
                DataArray recentA = new DataArray(cdp["CLOSE"]);
                // A list shorter than this.CLOSE means a new bar has appeared, so a value is
                // appended; otherwise the current bar's value is rewritten. For example, with 2000
                // entries and a CLOSE.Length of 2001, one value is added, and a later call still
                // at 2001 overwrites that value.
                if (SpreadList.Count < this.CLOSE.Length) SpreadList.Add(this.CLOSE.LAST - recentA.LAST);
                else SpreadList[SpreadList.Count - 1] = this.CLOSE.LAST - recentA.LAST;
            }
            // The double[] from ToArray is converted to DataArray implicitly, so a new array is
            // built from the list on every call.
            DataArray spreadClose = SpreadList.ToArray();
            return new IndicatorPackage(new DataArray[] { spreadClose }, "");             //返回近远期的价格差
        }

        public override string LongName
        {
            get { return "远近期价差"; }                                                     //此处可替换为中文
        }

        public override string Description
        {
            get { return ""; }
        }
    }
     
                                                          
    /// <PROGRAM>  
    /// <CONTENT> 
    /// 名称: 同名合约
    /// 日期:2013年9月11日
    /// 说明: T版 demo演示(咱们里面确定的合约标记为1,否则为0)
    /// 
    ///特别注意：C#一类的高级语言一行语句种可以写很多语句，T语言不支持
    ///           一行多句。T语言的每一句共用一个矩阵指针，一句的结束(通知
    ///           赋值)则整个矩阵指针会自动恢复到队列最前面排队等候的数据进行
    ///           运算。
    ///           在C#里需要for循环或自己控制指针的地方，T语言一句代表含义。
    /// </CONTENT>  
    /// </PROGRAM>                                                                        
    public class SAMENAME : IndicatorBase                                                //所有微指标或公式都必须继承 IndicatorBase。
    {                     
        /// <summary>
        /// Private, but registered through AddParam with the default text IFxxxx; the comparison in
        /// Run reads this field.
        /// </summary>
        private string INSTRUMENTID = "";                                                //如果你想多加策略，可以通过参数的方式传入
        public SAMENAME()                                                                //构造函数，定义参数
        {                                                                                
            AddParam("INSTRUMENTID", "IFxxxx", "0", "0", "", IndicatorParamType.ProdCode);//明确想看哪个同名合约 
        }
        public override IndicatorPackage Run(IDataProvider DP)                           
        {
            this.DataProvider = DP;                                                      
            // C# string == is an exact, case-sensitive match, so state is 1 only when CODE equals
            // INSTRUMENTID character for character.
            double state = (this.CODE == INSTRUMENTID) ? 1 : 0;
            // Built from C.Length with state as the value, so the output has one entry per element
            // of C.
            DataArray samename = new DataArray(this.C.Length, state);                    //拿数据需要从基类IndicatorBase中调用
                                                                                    
            return new IndicatorPackage(new DataArray[] { samename }, "");              //返回数据包

        }

        public override string LongName
        {
                                                                                       //此处可替换为中文
            get { return ""; }
        }

        public override string Description
        {
            get { return ""; }
        }
    }
}
