/*
 * At each bar open looks up the trade line with the configured name on this symbol and, if one
 * exists, draws a round cross at the latest date and the line's last Y value.
 */
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Enums;

namespace DemoStrategy.画线范例
{
    /// <summary>
    /// 取得指定名称的交易线，并在其最后一个价位上画出标志。
    /// </summary>
    public class 点画交易线 : EventStrategyBase
    {
        [Parameter(Display = "范例线", Description = "", Category = "参数")]
        private string LineName = "范例线";

        public override void OnStart()
        {
            CreateChart("");
        }

        public override void OnBarOpen(TickData td)
        {
            LineKB line = GetTradeLine(SYMBOL, LineName);
            // With no line of that name nothing is drawn, and the lookup repeats on the next bar.
            if (line != null)
            {
                double lastY = line.GetLastY();
                DrawImage(LASTDOUBLEDATE, lastY, EnumDrawImageType.roundcross);
            }
        }
    }
}
