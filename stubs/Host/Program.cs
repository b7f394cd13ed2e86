// Stand-in for the platform program: loads a plug-in assembly, creates the class the user names,
// sets its parameters and runs it over recorded market data (see README and HOST.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DevelopLibrary.DevelopAPI;
using DevelopLibrary.Runtime;

namespace Host
{
    /// <summary>
    /// Parses the arguments after the plug-in path and class list as option/value pairs, loads the
    /// named assembly and creates each comma-separated class. It writes registered AddParam
    /// defaults and then the user's values into same-named fields or writable properties, searching
    /// up the base types. If any created object is an EventStrategyBase, all such objects run
    /// together. Otherwise the first object runs as an indicator, and the last five values of each
    /// output are printed. Without --symbol, the first TICK1 file name in sorted order is used. A
    /// usage error or an unknown class returns 2, a failing constructor returns 1, and a completed
    /// run returns 0.
    /// </summary>
    public static class Program
    {
        private const string Usage = "usage: Host.exe <plugin.dll> <Namespace.Class>[,<Namespace.Class>...] [--symbol CODE] [--cycle tick1|minute1|day1...] [--data DIR] [--param NAME=VALUE]... [--speed MS] [--at HH:mm:ss=start|pause|resume|stop|click:TEXT]...";

        public static int Main(string[] args)
        {
            int rc = Run(args, Console.Out, Console.In);
            Console.Out.Flush();
            Environment.Exit(rc);
            return rc;
        }

        /// <summary>Runs one plug-in class (or several side by side) and returns the exit code.</summary>
        public static int Run(string[] args, TextWriter output, TextReader input)
        {
            if (args.Length < 2) { output.WriteLine(Usage); return 2; }
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "data");
            string symbol = null, cycle = "tick1";
            int speed = 0;
            var parameters = new List<KeyValuePair<string, string>>();
            var actions = new List<Platform.UserAction>();
            for (int i = 2; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i])
                {
                    case "--symbol": symbol = value; break;
                    case "--cycle": cycle = value; break;
                    case "--data": data = value; break;
                    case "--speed": speed = int.Parse(value); break;
                    case "--param": parameters.Add(Split(value)); break;
                    case "--at": var a = Split(value); actions.Add(new Platform.UserAction { At = TimeSpan.Parse(a.Key), What = a.Value }); break;
                    default: output.WriteLine(Usage); return 2;
                }
                i++;
            }
            var platform = Platform.Open(Path.GetFullPath(data), output, input);
            if (symbol == null)
                symbol = Directory.GetFiles(Path.Combine(data, "FuturesHisData", "TICK1"), "*.TICK1").Select(Path.GetFileNameWithoutExtension).OrderBy(s => s).First();
            var assembly = Assembly.LoadFrom(args[0]);
            var objects = new List<object>();
            foreach (var name in args[1].Split(','))
            {
                var type = assembly.GetType(name);
                if (type == null) { output.WriteLine("no class " + name + " in " + args[0]); return 2; }
                object obj;
                try { obj = Activator.CreateInstance(type); }
                catch (TargetInvocationException ex) { output.WriteLine("[error] " + name + ": " + ex.InnerException.Message); return 1; }
                SetParameters(obj, parameters);
                objects.Add(obj);
            }
            var dataCycle = DataCycle.Parse(cycle);
            var strategies = objects.OfType<EventStrategyBase>().ToList();
            if (strategies.Count > 0)
                platform.RunStrategies(strategies, symbol, dataCycle, actions, speed);
            else
                PrintOutputs(output, (IndicatorBase)objects[0], platform.RunIndicator((IndicatorBase)objects[0], symbol, dataCycle, speed));
            return 0;
        }

        private static KeyValuePair<string, string> Split(string s)
        {
            int eq = s.IndexOf('=');
            return new KeyValuePair<string, string>(s.Substring(0, eq), s.Substring(eq + 1));
        }

        /// <summary>Registered AddParam defaults, then the user's values, written into the fields of the same name.</summary>
        public static void SetParameters(object obj, IEnumerable<KeyValuePair<string, string>> values)
        {
            var ind = obj as IndicatorBase;
            if (ind != null) foreach (var p in ind.Params) SetField(obj, p.Name, p.Default);
            foreach (var kv in values) SetField(obj, kv.Key, kv.Value);
        }

        private static void SetField(object obj, string name, string value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, all);
                if (f != null) { f.SetValue(obj, Convert(value, f.FieldType)); return; }
                var p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(obj, Convert(value, p.PropertyType)); return; }
            }
            throw new ArgumentException("no parameter " + name + " in " + obj.GetType().FullName);
        }

        private static object Convert(string value, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(DateTime)) return DateTime.Parse(value, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The indicator's label, then each output series: its name, length, drawing style
        /// and last values (with a candle's O/H/L).</summary>
        public static void PrintOutputs(TextWriter output, IndicatorBase indicator, IndicatorPackage package)
        {
            output.WriteLine("indicator " + indicator.GetType().FullName + " '" + indicator.LongName + "'" +
                (indicator.Description == "" ? "" : " " + indicator.Description));
            if (package == null) { output.WriteLine("no output"); return; }
            for (int i = 0; i < package.Count; i++)
            {
                var s = package[i];
                string style = (s.RenderType == FormulaRenderType.Line ? "" : " " + s.RenderType) + (s.Attrs.Count == 0 ? "" : " " + string.Join(",", s.Attrs));
                output.WriteLine("output " + i + " '" + s.Name + "' length " + s.Length + style + " last: " + Last(s.Data));
                foreach (var sub in s.SubSeriesNames) output.WriteLine("  " + sub + " last: " + Last(s[sub]));
            }
        }

        private static string Last(double[] data)
        {
            return string.Join(" ", data.Skip(Math.Max(0, data.Length - 5)).Select(v => v.ToString("0.####", CultureInfo.InvariantCulture)));
        }
    }
}
