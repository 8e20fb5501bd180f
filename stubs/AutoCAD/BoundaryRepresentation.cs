/*
 * Stand-in for the CAD host's boundary representation (not the host itself), for box solids: one
 * complex with one shell of six faces, each face one loop of four straight edges; line and point
 * containment are worked out in the box's own coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.BoundaryRepresentation
{
    public enum PointContainment { Inside, OnBoundary, Outside }

    public class Exception : System.Exception
    {
    }

    public class BrepEntity : IDisposable
    {
        /// <summary>
        /// Frees nothing, whereas the host's boundary-representation objects release native data
        /// when disposed.
        /// </summary>
        public void Dispose() { }
    }

    public class Hit
    {
        internal Hit(Point3d point) { Point = point; }
        public Point3d Point { get; }
    }

    public class Brep : BrepEntity
    {
        private const double Tolerance = 1e-6;
        private readonly Solid3d solid;
        private readonly Matrix3d placement, toLocal;
        private readonly double[] half;

        public Brep(Solid3d solid)
        {
            this.solid = solid;
            lock (Database.Sync)
            {
                placement = solid.Placement;
                half = solid.Sizes.Select(s => s / 2).ToArray();
            }
            toLocal = placement.Inverse();
        }

        /// <summary>
        /// Every box yields one complex holding one shell of six faces, indexed as two faces per
        /// axis, positive side first; the host walks the solid's real topology instead.
        /// </summary>
        public IEnumerable<Complex> Complexes { get { yield return new Complex(new Shell(Enumerable.Range(0, 6).Select(i => new Face(this, i / 2, i % 2 == 0 ? 1 : -1)).ToList())); } }

        public FullSubentityPath SubentityPath { get { return new FullSubentityPath(new[] { solid.ObjectId }); } }

        /// <summary>Where the unbounded line enters and leaves the box, in order along the line.</summary>
        public Hit[] GetLineContainment(Line3d line, int numHitsWanted)
        {
            double[] p = Local(line.StartPoint), q = Local(line.EndPoint);
            double tIn = double.NegativeInfinity, tOut = double.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                double d = q[k] - p[k];
                if (Math.Abs(d) < 1e-12)
                {
                    if (Math.Abs(p[k]) > half[k]) return new Hit[0];
                    continue;
                }
                double t1 = (-half[k] - p[k]) / d, t2 = (half[k] - p[k]) / d;
                tIn = Math.Max(tIn, Math.Min(t1, t2));
                tOut = Math.Min(tOut, Math.Max(t1, t2));
            }
            if (tIn > tOut) return new Hit[0];
            var along = line.EndPoint - line.StartPoint;
            return new[] { tIn, tOut }.Distinct().Take(numHitsWanted)
                .Select(t => new Hit(line.StartPoint + t * along)).ToArray();
        }

        /// <summary>The face the point lies on (OnBoundary), else null and Inside or Outside.</summary>
        public BrepEntity GetPointContainment(Point3d point, out PointContainment containment)
        {
            double[] p = Local(point);
            containment = Enumerable.Range(0, 3).Any(k => Math.Abs(p[k]) > half[k] + Tolerance) ? PointContainment.Outside : PointContainment.Inside;
            if (containment == PointContainment.Outside) return null;
            for (int k = 0; k < 3; k++)
                if (Math.Abs(Math.Abs(p[k]) - half[k]) <= Tolerance)
                {
                    containment = PointContainment.OnBoundary;
                    return new Face(this, k, Math.Sign(p[k]));
                }
            return null;
        }

        private double[] Local(Point3d point)
        {
            var p = toLocal.Apply(point);
            return new[] { p.X, p.Y, p.Z };
        }

        internal Point3d World(double[] local) { return placement.Apply(new Point3d(local[0], local[1], local[2])); }

        internal double Half(int axis) { return half[axis]; }
    }

    public class Complex : BrepEntity
    {
        internal Complex(Shell shell) { Shells = new[] { shell }; }
        public IEnumerable<Shell> Shells { get; }
    }

    public class Shell : BrepEntity
    {
        internal Shell(IEnumerable<Face> faces) { Faces = faces; }
        public IEnumerable<Face> Faces { get; }
    }

    /// <summary>The box face normal to one axis, on the side given by sign.</summary>
    public class Face : BrepEntity
    {
        private readonly Brep brep;
        private readonly int axis, sign;

        internal Face(Brep brep, int axis, int sign) { this.brep = brep; this.axis = axis; this.sign = sign; }

        public IEnumerable<BoundaryLoop> Loops
        {
            get
            {
                int u = (axis + 1) % 3, v = (axis + 2) % 3;
                var corners = new[] { new[] { -1, -1 }, new[] { 1, -1 }, new[] { 1, 1 }, new[] { -1, 1 } }.Select(c =>
                {
                    var local = new double[3];
                    local[axis] = sign * brep.Half(axis);
                    local[u] = c[0] * brep.Half(u);
                    local[v] = c[1] * brep.Half(v);
                    return brep.World(local);
                }).ToArray();
                yield return new BoundaryLoop(Enumerable.Range(0, 4).Select(i => new Edge(new Curve3d(corners[i], corners[(i + 1) % 4]))).ToList());
            }
        }
    }

    public class BoundaryLoop : BrepEntity
    {
        internal BoundaryLoop(IEnumerable<Edge> edges) { Edges = edges; }
        public IEnumerable<Edge> Edges { get; }
    }

    public class Edge : BrepEntity
    {
        internal Edge(Curve3d curve) { Curve = curve; }
        public Curve3d Curve { get; }
    }
}
