// Part of the platform SDK stand-in: FML, the formula calls of IndicatorBase. A formula is a field
// name ("CLOSE"), RAWDATA[FIELD], BASEDATA(code,FIELD) or a built-in indicator
// <group>.<name>(args)[OUTPUT] of namespace 内置微指标.<group> (output 0 without [OUTPUT]).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using DevelopLibrary.DataProvider;
using DevelopLibrary.Enums;
using DevelopLibrary.Runtime;

namespace DevelopLibrary.DevelopAPI
{
    public partial class IndicatorBase
    {
        /// <summary>The formula on this object's data.</summary>
        public DataArray FML(string formula) { return Evaluate(DataProvider, formula); }

        /// <summary>The formula on dp's data.</summary>
        public DataArray FML(IDataProvider dp, string formula) { return Evaluate(dp, formula); }

        /// <summary>The formula on contract code in the chart's cycle, aligned to the chart's dates.</summary>
        public DataArray FML(string code, string formula)
        {
            var chart = DataProvider;
            if (code == SymbolOf(chart)) return Evaluate(chart, formula);
            var other = Platform.Current.Provider(code, chart.DataCycle);
            var r = Evaluate(other, formula);
            var dates = other["DATE"];
            return r.Length == dates.Length ? new DataArray(AdjustDateTime(chart["DATE"], dates, r.Data)) { Name = r.Name } : r;
        }

        /// <summary>The formula on contract symbol in the cycle named by cycle ("TICK1", "MINUTE5").</summary>
        public DataArray FML(string symbol, string formula, string cycle)
        {
            var c = DataCycle.Parse(cycle);
            var own = DataProvider as CommonDataProvider;
            IDataProvider dp = own != null && own.Symbol == symbol ? InCycle(own, c) : Platform.Current.Provider(symbol, c);
            return Evaluate(dp, formula);
        }

        /// <summary>The formula on dp's contract in another cycle (dp's history, when loaded, included).</summary>
        public DataArray FML(IDataProvider dp, string formula, EnumDataCycle cycle, int repeat)
        {
            var c = new DataCycle(cycle, repeat);
            var common = dp as CommonDataProvider;
            return Evaluate(common == null || Equals(dp.DataCycle, c) ? dp : InCycle(common, c), formula);
        }

        /// <summary>As above; the flag changes nothing in the stand-in.</summary>
        public DataArray FML(IDataProvider dp, string formula, EnumDataCycle cycle, int repeat, bool flag)
        {
            return FML(dp, formula, cycle, repeat);
        }

        private static string SymbolOf(IDataProvider dp) { var c = dp as CommonDataProvider; return c == null ? null : c.Symbol; }

        // Providers of another cycle, kept per source provider so their bars follow the replay
        // instead of being rebuilt on every call; remade when the source's cycle or history changes.
        private static readonly ConditionalWeakTable<CommonDataProvider, Dictionary<string, CommonDataProvider>> cycles =
            new ConditionalWeakTable<CommonDataProvider, Dictionary<string, CommonDataProvider>>();

        private static CommonDataProvider InCycle(CommonDataProvider src, DataCycle cycle)
        {
            var map = cycles.GetOrCreateValue(src);
            string key = cycle + "|" + src.DataCycle + "|" + src.HistoryCount;
            CommonDataProvider p;
            if (!map.TryGetValue(key, out p)) map[key] = p = src.WithCycle(cycle);
            return p;
        }

        private static readonly Regex baseData = new Regex(@"^BASEDATA\(\s*([^,\s]+)\s*,\s*(\w+)\s*\)$", RegexOptions.IgnoreCase);
        private static readonly Regex rawData = new Regex(@"^RAWDATA\[\s*(\w+)\s*\]$", RegexOptions.IgnoreCase);
        private static readonly Regex field = new Regex(@"^[A-Za-z][A-Za-z0-9]*$");
        private static readonly Regex builtIn = new Regex(@"^([^\s.()\[\]]+)\.([^\s.()\[\]]+)\s*(?:\(([^)]*)\))?\s*(?:\[\s*([^\]\s]+)\s*\])?$");

        /// <summary>Evaluates a formula on dp; BASEDATA of another contract is aligned to dp's dates.</summary>
        private static DataArray Evaluate(IDataProvider dp, string formula)
        {
            if (dp == null) throw new InvalidOperationException("FML: no data provider for formula '" + formula + "'");
            string f = (formula ?? "").Trim();
            Match m;
            if ((m = rawData.Match(f)).Success) return Field(dp, m.Groups[1].Value);
            if (field.IsMatch(f)) return Field(dp, f);
            if ((m = baseData.Match(f)).Success)
            {
                string code = m.Groups[1].Value, name = m.Groups[2].Value;
                if (code == SymbolOf(dp)) return Field(dp, name);
                var other = Platform.Current.Provider(code, dp.DataCycle);
                return new DataArray(AdjustDateTime(dp["DATE"], other["DATE"], other[name.ToUpperInvariant()])) { Name = name.ToUpperInvariant() };
            }
            if ((m = builtIn.Match(f)).Success)
                return RunBuiltIn(dp, m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Success ? m.Groups[3].Value : "", m.Groups[4].Success ? m.Groups[4].Value : null);
            throw new ArgumentException("FML: unsupported formula '" + formula +
                "'; expected FIELD, RAWDATA[FIELD], BASEDATA(code,FIELD) or group.NAME(args)[OUTPUT]");
        }

        private static DataArray Field(IDataProvider dp, string name)
        {
            string n = name.ToUpperInvariant();
            return new DataArray((double[])dp[n].Clone()) { Name = n };
        }

        /// <summary>Runs built-in 内置微指标.group.name with args bound in its registered parameter order.</summary>
        private static DataArray RunBuiltIn(IDataProvider dp, string group, string name, string args, string output)
        {
            string typeName = "内置微指标." + group + "." + name;
            Type t = typeof(IndicatorBase).Assembly.GetType(typeName)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
            if (t == null || !typeof(IndicatorBase).IsAssignableFrom(t))
                throw new ArgumentException("FML: unknown built-in indicator '" + group + "." + name + "'");
            var ind = (IndicatorBase)Activator.CreateInstance(t);
            string[] values = args.Trim().Length == 0 ? new string[0] : args.Split(',').Select(a => a.Trim()).ToArray();
            if (values.Length > ind.Params.Count)
                throw new ArgumentException("FML: " + group + "." + name + " takes " + ind.Params.Count + " arguments, got " + values.Length);
            for (int i = 0; i < values.Length; i++) SetMember(ind, ind.Params[i].Name, values[i]);
            var pkg = ind.Run(dp);
            if (pkg.Count == 0) throw new ArgumentException("FML: " + group + "." + name + " returned no output");
            var o = output == null ? pkg[0] : pkg[output];
            if ((object)o == null)
                throw new ArgumentException("FML: " + group + "." + name + " has no output '" + output + "' (outputs: " +
                    string.Join(", ", Enumerable.Range(0, pkg.Count).Select(i => pkg[i].Name)) + ")");
            return new DataArray(o);
        }

        private static void SetMember(object target, string name, string value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            var fi = target.GetType().GetField(name, all);
            var pi = fi == null ? target.GetType().GetProperty(name, all) : null;
            Type type = fi != null ? fi.FieldType : pi != null ? pi.PropertyType : null;
            if (type == null) throw new ArgumentException("FML: " + target.GetType().Name + " has no parameter member '" + name + "'");
            object v = type == typeof(string) ? value
                : Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            if (fi != null) fi.SetValue(target, v); else pi.SetValue(target, v, null);
        }
    }
}
