/*
 * Tests run the plug-in's single draw delegate against the in-memory drawing and inspect what it
 * leaves behind. Pick must be called before each draw because it empties the static object table,
 * so Assert.Single sees only that draw's output. Numbers supplies a full numeric parameter set.
 * The theory checks the solid's kind, its bounds after the turn and move, its XData keys and its
 * colour. The fact checks that a bad or absent colour throws after the solid already exists,
 * leaving it uncoloured.
 */
using Calveren.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class DrawMethodTests
    {
        /// <summary>
        /// Also pins the plug-in to exactly one registered name.
        /// </summary>
        private static Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> Pick()
        {
            Drawing.Objects.Clear();
            MainFormWithIterface.IDrawMethod plugin = new DrawMethod_BBT_Z_BQ_D_N.DrawMethod_BBT_Z_BQ_D_N();
            var method = plugin.DrawMethod();
            Assert.Equal(new[] { "BBT_Z_BQ_D_N" }, method.DrawName);
            return method.DrawFun;
        }

        private static Dictionary<string, double> Numbers()
        {
            return new Dictionary<string, double>
            {
                ["BQL"] = 10, ["BQH1"] = 2, ["BQH2"] = 1, ["BQW1"] = 1, ["BQW2"] = 2, ["BQW3"] = 1,
                ["P"] = 45, ["W"] = 1, ["a"] = 90, ["x"] = 100, ["y"] = 200, ["z"] = 300, ["北偏角"] = 90,
            };
        }

        [Theory]
        [InlineData("Red", 255, 0, 0)]
        [InlineData("#00FF80", 0, 255, 128)]
        public void DrawsOneTurnedMovedTaggedColouredSolid(string color, byte r, byte g, byte b)
        {
            var s = new Dictionary<string, string> { ["color"] = color };
            var d = Numbers();
            Pick()(s, d, new List<ulong>());

            var solid = Assert.Single(Drawing.Objects).Value;
            Assert.Equal("solid", solid.Kind);
            // Before the turn the body spans X -3..-1, Y 0..10 and Z -2..2 (base z0 - Hw = -2);
            // turned 90° about the origin and then moved by (100, 200, 300).
            var xs = solid.Points.Select(p => Math.Round(p.X, 9));
            var ys = solid.Points.Select(p => Math.Round(p.Y, 9));
            var zs = solid.Points.Select(p => p.Z);
            Assert.Equal(new[] { 90.0, 100, 197, 199, 298, 302 }, new[] { xs.Min(), xs.Max(), ys.Min(), ys.Max(), zs.Min(), zs.Max() });
            // Every input key, text or numeric, must appear in XData; order is ignored.
            Assert.Equal(s.Keys.Concat(d.Keys).OrderBy(k => k), solid.XData.Keys.OrderBy(k => k));
            Assert.Equal(new[] { r, g, b }, solid.Color);
        }

        [Fact]
        public void ColourErrorsThrowAfterTheSolidIsDrawn()
        {
            // Only some exception is required for an unparsable colour. The single remaining solid
            // with a null colour shows that the body was drawn before the colour was read.
            Assert.ThrowsAny<Exception>(() => Pick()(new Dictionary<string, string> { ["color"] = "no colour" }, Numbers(), new List<ulong>()));
            Assert.Null(Assert.Single(Drawing.Objects).Value.Color);

            // A missing "color" key must fail with KeyNotFoundException, again after the solid is
            // drawn.
            Assert.Throws<KeyNotFoundException>(() => Pick()(new Dictionary<string, string>(), Numbers(), new List<ulong>()));
            Assert.Null(Assert.Single(Drawing.Objects).Value.Color);
        }
    }
}
