// Stand-in for the platform SDK's series type: index 0 is the oldest value, the last index the
// newest. Element-wise operators align two series at their newest values.
using System;
using System.Collections.Generic;
using System.Linq;
using DevelopLibrary.Finance;

namespace DevelopLibrary.DevelopAPI
{
    public class DataArray : ICloneable
    {
        private double[] values;
        private readonly Dictionary<string, double[]> subSeries = new Dictionary<string, double[]>();
        private readonly List<string> attrs = new List<string>();

        public DataArray() : this(new double[0]) { }
        public DataArray(double[] data) { values = data ?? new double[0]; }
        public DataArray(IEnumerable<double> data) : this(data.ToArray()) { }
        public DataArray(DataArray src) : this((double[])src.values.Clone())
        {
            Name = src.Name;
            foreach (var kv in src.subSeries) subSeries[kv.Key] = (double[])kv.Value.Clone();
        }
        public DataArray(int length, double fill) : this(Enumerable.Repeat(fill, Math.Max(0, length)).ToArray()) { }
        /// <summary>src from bar n on: its first n values (e.g. the warm-up of an n-bar formula) left out.</summary>
        public DataArray(DataArray src, double n) : this(src.values.Skip(Math.Max(0, (int)n)).ToArray()) { }

        public double[] Data { get { return values; } }
        public int Length { get { return values.Length; } }
        public double this[int index] { get { return values[index]; } set { values[index] = value; } }
        /// <summary>Sub-series of a candle output: "O", "H", "L".</summary>
        public double[] this[string name]
        {
            get { double[] d; return subSeries.TryGetValue(name, out d) ? d : null; }
            set { subSeries[name] = value; }
        }
        public double LAST { get { return values.Length == 0 ? double.NaN : values[values.Length - 1]; } }
        public double LASTVALUE { get { return LAST; } }
        public double LASTDATA { get { return LAST; } }
        public double AVG { get { return values.Length == 0 ? double.NaN : values.Average(); } }
        public string Name { get; set; }
        public FormulaRenderType RenderType { get; set; }
        public ValueTextMode ValueTextMode { get; set; }
        public IList<string> Attrs { get { return attrs; } }
        public IEnumerable<string> SubSeriesNames { get { return subSeries.Keys; } }
        public void SetAttr(string attr) { attrs.Add(attr); }
        public void SetAttrs(string commaList) { attrs.AddRange(commaList.Split(',')); }
        public object Clone() { return new DataArray(this); }

        public static implicit operator DataArray(double value) { return new DataArray(new[] { value }); }
        public static implicit operator DataArray(double[] data) { return new DataArray(data); }

        /// <summary>Applies f to the pairs of a and b aligned at their newest values.</summary>
        public static DataArray Zip(DataArray a, DataArray b, Func<double, double, double> f)
        {
            int n = Math.Min(a.Length, b.Length), da = a.Length - n, db = b.Length - n;
            var r = new double[n];
            for (int i = 0; i < n; i++) r[i] = f(a.values[da + i], b.values[db + i]);
            return new DataArray(r);
        }
        public DataArray Map(Func<double, double> f) { return new DataArray(values.Select(f).ToArray()); }

        public static DataArray operator +(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x + y); }
        public static DataArray operator -(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x - y); }
        public static DataArray operator *(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x * y); }
        public static DataArray operator /(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x / y); }
        public static DataArray operator +(DataArray a, double b) { return a.Map(x => x + b); }
        public static DataArray operator -(DataArray a, double b) { return a.Map(x => x - b); }
        public static DataArray operator *(DataArray a, double b) { return a.Map(x => x * b); }
        public static DataArray operator /(DataArray a, double b) { return a.Map(x => x / b); }
        public static DataArray operator *(double a, DataArray b) { return b.Map(x => a * x); }
        public static DataArray operator ==(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x == y ? 1 : 0); }
        public static DataArray operator !=(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x != y ? 1 : 0); }
        public static DataArray operator >(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x > y ? 1 : 0); }
        public static DataArray operator <(DataArray a, DataArray b) { return Zip(a, b, (x, y) => x < y ? 1 : 0); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return Name + "[" + Length + "]"; }
    }

    /// <summary>The outputs of an indicator run, found by index or by name (ignoring case).</summary>
    public class IndicatorPackage
    {
        private readonly DataArray[] outputs;
        public IndicatorPackage(DataArray[] outputs, string s) { this.outputs = outputs ?? new DataArray[0]; }
        public int Count { get { return outputs.Length; } }
        public DataArray this[int index] { get { return outputs[index]; } }
        public DataArray this[string name]
        {
            get { return outputs.FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
