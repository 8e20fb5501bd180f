/*
 * Stand-in for the CAD host's geometry types (not the host itself): points, vectors and 4x4
 * transformation matrices with real math, and the few curve and collection types the plug-in uses.
 */
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin { get { return new Point3d(0, 0, 0); } }

        public Vector3d GetVectorTo(Point3d to) { return to - this; }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Point3d operator -(Point3d a, Vector3d v) { return new Point3d(a.X - v.X, a.Y - v.Y, a.Z - v.Z); }
        public static Point3d operator +(Point3d a, Vector3d v) { return new Point3d(a.X + v.X, a.Y + v.Y, a.Z + v.Z); }
        public override string ToString() { return Vector3d.Format(X, Y, Z); }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3d operator *(double s, Vector3d v) { return new Vector3d(s * v.X, s * v.Y, s * v.Z); }
        public override string ToString() { return Format(X, Y, Z); }

        internal static string Format(double x, double y, double z)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", Math.Round(x, 6) + 0.0, Math.Round(y, 6) + 0.0, Math.Round(z, 6) + 0.0);
        }
    }

    /// <summary>A 4x4 matrix, row-major, the translation in the 4th column.</summary>
    public struct Matrix3d
    {
        private readonly double[] m;

        public Matrix3d(double[] values)
        {
            m = (double[])values.Clone();
        }

        /// <summary>
        /// Internal in this stub, so plug-in code cannot reach it, unlike the host's
        /// Matrix3d.Identity, which is public.
        /// </summary>
        internal static Matrix3d Identity { get { return new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); } }

        internal double this[int row, int col] { get { return (m ?? Identity.m)[row * 4 + col]; } }

        public static Matrix3d Displacement(Vector3d v)
        {
            return new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        }

        /// <summary>Turns by angle (right hand) about the axis through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            double l = axis.Length, x = axis.X / l, y = axis.Y / l, z = axis.Z / l;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[] r = {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c };
            var p = center;
            return new Matrix3d(new double[] {
                r[0], r[1], r[2], p.X - (r[0] * p.X + r[1] * p.Y + r[2] * p.Z),
                r[3], r[4], r[5], p.Y - (r[3] * p.X + r[4] * p.Y + r[5] * p.Z),
                r[6], r[7], r[8], p.Z - (r[6] * p.X + r[7] * p.Y + r[8] * p.Z),
                0, 0, 0, 1 });
        }

        /// <summary>Returns left x this.</summary>
        public Matrix3d PreMultiplyBy(Matrix3d left)
        {
            var p = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        p[i * 4 + j] += left[i, k] * this[k, j];
            return new Matrix3d(p);
        }

        public Matrix3d Inverse()
        {
            // Gauss-Jordan elimination with partial pivoting on [this | I].
            var a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++) a[i, j] = this[i, j];
                a[i, 4 + i] = 1;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int i = col + 1; i < 4; i++)
                    if (Math.Abs(a[i, col]) > Math.Abs(a[pivot, col])) pivot = i;
                if (Math.Abs(a[pivot, col]) < 1e-300) throw new InvalidOperationException("Matrix is singular.");
                for (int j = 0; j < 8; j++) { double tmp = a[col, j]; a[col, j] = a[pivot, j]; a[pivot, j] = tmp; }
                double d = a[col, col];
                for (int j = 0; j < 8; j++) a[col, j] /= d;
                for (int i = 0; i < 4; i++)
                {
                    if (i == col) continue;
                    double f = a[i, col];
                    for (int j = 0; j < 8; j++) a[i, j] -= f * a[col, j];
                }
            }
            var inv = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) inv[i * 4 + j] = a[i, 4 + j];
            return new Matrix3d(inv);
        }

        internal Point3d Apply(Point3d p)
        {
            return new Point3d(this[0, 0] * p.X + this[0, 1] * p.Y + this[0, 2] * p.Z + this[0, 3],
                               this[1, 0] * p.X + this[1, 1] * p.Y + this[1, 2] * p.Z + this[1, 3],
                               this[2, 0] * p.X + this[2, 1] * p.Y + this[2, 2] * p.Z + this[2, 3]);
        }
    }

    /// <summary>A curve between two points (an edge, or a line's defining points).</summary>
    public class Curve3d : IDisposable
    {
        internal Curve3d(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }

        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        /// <summary>
        /// Does nothing in this stub, unlike the host's curve types, which release their native
        /// object when disposed.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>The unbounded line through two points.</summary>
    public class Line3d : Curve3d
    {
        public Line3d(Point3d point1, Point3d point2) : base(point1, point2) { }
    }

    /// <summary>
    /// An empty class in this stub, unlike the host's IntegerCollection, which holds integers and
    /// offers Add, Count and indexing.
    /// </summary>
    public class IntegerCollection
    {
    }

    /// <summary>
    /// An empty class in this stub, unlike the host's Point3dCollection, which holds points and
    /// offers Add, Count and indexing.
    /// </summary>
    public class Point3dCollection
    {
    }
}
