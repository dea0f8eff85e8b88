/*
 * Builds one solid from named parameters: four closed rectangles are lofted in two pairs, the two
 * lofts are unioned, and the rectangles are deleted. The union is then rotated about Z, moved to
 * the insertion point, tagged with every input as extended data and coloured.
 */
using Calveren.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Point = Calveren.Plugin.Point;

namespace DrawMethod_BBT_Z_BQ_D_N
{
    public class DrawMethod_BBT_Z_BQ_D_N : MainFormWithIterface.IDrawMethod
    {
        public (string[] DrawName, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> DrawFun) DrawMethod()
        {
            return (new string[] { "BBT_Z_BQ_D_N" },
                  (s, d, tempIds) =>
                  {
                      var BQL = d["BQL"];
                      var BQH1 = d["BQH1"];
                      var BQH2 = d["BQH2"];
                      var BQW1 = d["BQW1"];
                      var BQW2 = d["BQW2"];
                      var BQW3 = d["BQW3"];
                      // P is in degrees, and its tangent acts as a slope, raising elevation by Xie
                      // per unit of skewed run.
                      var Xie = Math.Tan(d["P"] * Math.PI / 180);
                      var W = d["W"];
                      // a is in degrees too; with a = 90, sin(D) = 1 and tan(|D - π/2|) = 0, so h
                      // equals BQL and every xa offset is zero.
                      var D = d["a"] * Math.PI / 180;
                      var Hw = 5;
                      var x = BQW1 + BQW2;
                      var y = BQH1 + BQH2;
                      var h = BQL / Math.Sin(D);
                      // Every point subtracts Hw again, so Hw cancels and only the slope terms set
                      // the profile bottoms; z1 and z2 rise from z0 by BQW3 and BQW2 along the
                      // slope.
                      var z0 = Hw - (x - W) / Math.Sin(D) * Xie;
                      var z1 = Hw - (x - W) / Math.Sin(D) * Xie + BQW3 / Math.Sin(D) * Xie;
                      var z2 = Hw - (x - W) / Math.Sin(D) * Xie + BQW2 / Math.Sin(D) * Xie;
                      // Y offsets where profiles start: the outer ones start at xa11, and the
                      // inner ones step back from it by xa22 or xa33.
                      var xa11 = x * Math.Tan(Math.Abs(D - Math.PI / 2));
                      var xa22 = BQW3 * Math.Tan(Math.Abs(D - Math.PI / 2));
                      var xa33 = BQW2 * Math.Tan(Math.Abs(D - Math.PI / 2));
                      var X = d["x"];
                      var Y = d["y"];
                      var Z = d["z"];
                      var 北偏 = d["北偏角"];
                      // Each profile is a closed four-point rectangle in a constant-X plane,
                      // length h along Y and height y (BQH1 for the inner pair). The first point is
                      // the top corner so the profile rows line up for the loft.
                      var out11 = new Point[] { new Point(-x, xa11, z0 - Hw + y), new Point(-x, xa11, z0 - Hw), new Point(-x, xa11 + h, z0 - Hw), new Point(-x, xa11 + h, z0 - Hw + y) };
                      var out22 = new Point[] { new Point(-x + BQW3, xa11 - xa22, z1 - Hw + y), new Point(-x + BQW3, xa11 - xa22, z1 - Hw), new Point(-x + BQW3, xa11 - xa22 + h, z1 - Hw), new Point(-x + BQW3, xa11 - xa22 + h, z1 - Hw + y) };
                      var in11 = new Point[] { new Point(-x + BQW3, xa11 - xa22, z1 - Hw + BQH1), new Point(-x + BQW3, xa11 - xa22, z1 - Hw), new Point(-x + BQW3, xa11 - xa22 + h, z1 - Hw), new Point(-x + BQW3, xa11 - xa22 + h, z1 - Hw + BQH1) };
                      var in22 = new Point[] { new Point(-BQW1, xa11 - xa33, z2 - Hw + BQH1), new Point(-BQW1, xa11 - xa33, z2 - Hw), new Point(-BQW1, xa11 - xa33 + h, z2 - Hw), new Point(-BQW1, xa11 - xa33 + h, z2 - Hw + BQH1) };
                      // The outer pair, at X = -x and X = -x + BQW3, gives the full-height part;
                      // the inner pair, at X = -x + BQW3 and X = -BQW1, gives the BQH1-high part.
                      var out1 = CCreateObject.CreatePline(ref out11[0], out11.Length, true);
                      var out2 = CCreateObject.CreatePline(ref out22[0], out22.Length, true);
                      var in1 = CCreateObject.CreatePline(ref in11[0], in11.Length, true);
                      var in2 = CCreateObject.CreatePline(ref in22[0], in22.Length, true);
                      var pline1 = new ulong[] { out1, out2 };
                      var pline2 = new ulong[] { in1, in2 };
                      var solid1 = CCreateObject.LoftSolid(ref pline1[0], pline1.Length);
                      var solid2 = CCreateObject.LoftSolid(ref pline2[0], pline2.Length);
                      var solids = new ulong[] { solid1, solid2 };
                      ulong unionSolid = CCreateObject.BoolUnion(ref solids[0], solids.Length);
                      // The polylines are needed only as loft sections and are removed once the
                      // solids exist.
                      CCreateObject.ObjectDelete(out1);
                      CCreateObject.ObjectDelete(out2);
                      CCreateObject.ObjectDelete(in1);
                      CCreateObject.ObjectDelete(in2);
                      // The rotation is done while the solid still sits around the origin, so it
                      // turns in place before the move to (x, y, z).
                      CCreateObject.ObjectTransform_Z(unionSolid, 北偏);
                      CCreateObject.ObjectMove(unionSolid, default(Point), new Point(X, Y, Z));
                      foreach (var item in s)
                      {
                          Tools.AddXData(unionSolid, item.Key, item.Value);
                      }
                      foreach (var item in d)
                      {
                          Tools.AddXData(unionSolid, item.Key, item.Value.ToString());
                      }
                      // s["color"] must parse as a web colour name or hex value; only its RGB
                      // parts are applied.
                      var color = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                      Tools.SetObjectColor(unionSolid, color.R, color.G, color.B);
                  });
        }
    }
}
