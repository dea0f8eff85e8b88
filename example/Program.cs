// The loading program's part: runs the draw method named by the first argument on key=value
// arguments and prints the stand-in host's drawing.
using Calveren.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The plug-in exposes one delegate under one or more names; every name is mapped to
            // that same delegate, and a repeated name simply overwrites its entry with it.
            MainFormWithIterface.IDrawMethod plugin = new DrawMethod_BBT_Z_BQ_D_N.DrawMethod_BBT_Z_BQ_D_N();
            var methods = new Dictionary<string, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>>();
            var method = plugin.DrawMethod();
            foreach (var name in method.DrawName)
            {
                methods[name] = method.DrawFun;
            }
            // With no arguments, or an unknown first one, nothing is drawn: the known names go to
            // standard error and the exit code is 1.
            if (args.Length == 0 || !methods.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("Unknown draw method: " + args.FirstOrDefault() + "; known: " + string.Join(", ", methods.Keys));
                return 1;
            }
            var s = new Dictionary<string, string>();
            var d = new Dictionary<string, double>();
            // Each later argument is split at its first '=' only, so "note=a=b" stores "a=b".
            // Values that parse as invariant-culture doubles go to the number map, and the rest go
            // to the text map. For example, "BQL=10" gives 10 and "color=#00FF80" stays text. A
            // repeated key keeps its last value.
            foreach (var arg in args.Skip(1))
            {
                var pair = arg.Split(new[] { '=' }, 2);
                if (double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    d[pair[0]] = number;
                }
                else
                {
                    s[pair[0]] = pair[1];
                }
            }
            var code = 0;
            // A failing draw is reported on standard output with exit code 1, but the objects it
            // had already created are still printed below.
            try
            {
                methods[args[0]](s, d, new List<ulong>());
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message);
                code = 1;
            }
            // Prints every object left in the shared drawing: its handle, its kind, its colour as
            // "r,g,b" or "none", its rounded points and its XData.
            foreach (var item in Drawing.Objects)
            {
                var color = item.Value.Color == null ? "none" : string.Join(",", item.Value.Color);
                Console.WriteLine("#" + item.Key + " " + item.Value.Kind + ", colour " + color);
                Console.WriteLine("  points: " + string.Join(" ", item.Value.Points.Select(p => "(" + Number(p.X) + ", " + Number(p.Y) + ", " + Number(p.Z) + ")")));
                Console.WriteLine("  xdata: " + string.Join(", ", item.Value.XData.Select(x => x.Key + "=" + x.Value)));
            }
            return code;
        }

        /// <summary>
        /// Uses the invariant culture so the decimal separator is always '.'.
        /// </summary>
        private static string Number(double value)
        {
            // Rounding drops what turning leaves; adding 0 turns -0 into 0.
            return (Math.Round(value, 6) + 0).ToString(CultureInfo.InvariantCulture);
        }
    }
}
