using System.Collections.Generic;


namespace CustomLibrary
{
    /// <summary>
    /// 进程内的全局变量，各策略共用
    /// </summary>
    public static class MyGlobalValue
    {
        /// <summary>
        /// Keyed by the caller, for example the trading day as yyyyMMdd. One store for the whole
        /// process, so strategies running side by side see each other's values.
        /// </summary>
        public static Dictionary<string, object> GV = new Dictionary<string, object>();
    }
}
