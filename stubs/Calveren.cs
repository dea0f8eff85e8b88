// Stand-in for the CAD host's API; the host itself is not rebuilt here. It keeps the drawing in
// memory, each handle an object with its kind, points, XData and colour, so the result can be seen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calveren.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class DrawingObject
    {
        public string Kind;
        public List<Point> Points;
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public byte[] Color;
    }

    public static class Drawing
    {
        public static readonly Dictionary<ulong, DrawingObject> Objects = new Dictionary<ulong, DrawingObject>();
        private static ulong lastHandle;

        internal static ulong Add(string kind, IEnumerable<Point> points)
        {
            Objects[++lastHandle] = new DrawingObject { Kind = kind, Points = points.ToList() };
            return lastHandle;
        }

        // The host takes an array through a reference to its first element and a count.
        internal static unsafe List<T> Read<T>(ref T first, int count) where T : unmanaged
        {
            var list = new List<T>();
            fixed (T* items = &first)
            {
                for (var i = 0; i < count; i++)
                {
                    list.Add(items[i]);
                }
            }
            return list;
        }

        internal static void Map(ulong id, Func<Point, Point> map)
        {
            Objects[id].Points = Objects[id].Points.Select(map).ToList();
        }
    }

    public static class CCreateObject
    {
        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            return Drawing.Add("polyline", Drawing.Read(ref first, count));
        }

        public static ulong LoftSolid(ref ulong firstProfile, int count)
        {
            return Drawing.Add("solid", Drawing.Read(ref firstProfile, count).SelectMany(id => Drawing.Objects[id].Points));
        }

        public static ulong BoolUnion(ref ulong firstSolid, int count)
        {
            var solids = Drawing.Read(ref firstSolid, count);
            var union = Drawing.Add("solid", solids.SelectMany(id => Drawing.Objects[id].Points));
            solids.ForEach(id => Drawing.Objects.Remove(id));
            return union;
        }

        public static void ObjectDelete(ulong id)
        {
            Drawing.Objects.Remove(id);
        }

        public static void ObjectTransform_Z(ulong id, double angle)
        {
            var cos = Math.Cos(angle * Math.PI / 180);
            var sin = Math.Sin(angle * Math.PI / 180);
            Drawing.Map(id, p => new Point(p.X * cos - p.Y * sin, p.X * sin + p.Y * cos, p.Z));
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            Drawing.Map(id, p => new Point(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z));
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value)
        {
            Drawing.Objects[id].XData[key] = value;
        }

        public static void SetObjectColor(ulong id, byte r, byte g, byte b)
        {
            Drawing.Objects[id].Color = new[] { r, g, b };
        }
    }
}
