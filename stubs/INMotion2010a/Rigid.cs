// Stand-in: a small working replacement of the INMotion2010a solver library.
// Helpers: row-major 4x4 rigid transforms, the difference quotients that give velocity,
// acceleration and angular velocity, and the evaluation of rotation formulas in time and pi.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace INMotion2010a
{
    internal static class Rigid
    {
        // Five identity motions: what ground markers ride on.
        internal static readonly double[][] Still = { Identity(), Identity(), Identity(), Identity(), Identity() };

        internal static double[] Identity()
        {
            return new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        }

        internal static double[] Mul(double[] a, double[] b)
        {
            var c = new double[16];
            for (int r = 0; r < 4; r++)
                for (int k = 0; k < 4; k++)
                    for (int q = 0; q < 4; q++)
                        c[4 * r + k] += a[4 * r + q] * b[4 * q + k];
            return c;
        }

        // Turn by angle about the axis through point (Rodrigues); a zero axis gives the identity.
        internal static double[] Turn(double[] axis, double angle, double[] point)
        {
            double l = Math.Sqrt(axis[0] * axis[0] + axis[1] * axis[1] + axis[2] * axis[2]);
            if (l == 0) return Identity();
            double x = axis[0] / l, y = axis[1] / l, z = axis[2] / l;
            double c = Math.Cos(angle), s = Math.Sin(angle), v = 1 - c;
            var m = new[]
            {
                c + x * x * v, x * y * v - z * s, x * z * v + y * s, 0,
                y * x * v + z * s, c + y * y * v, y * z * v - x * s, 0,
                z * x * v - y * s, z * y * v + x * s, c + z * z * v, 0,
                0, 0, 0, 1
            };
            for (int i = 0; i < 3; i++)
                m[4 * i + 3] = point[i] - m[4 * i] * point[0] - m[4 * i + 1] * point[1] - m[4 * i + 2] * point[2];
            return m;
        }

        // A placement p0 carried by the five motions (at t-2h .. t+2h): its placement at t (16 values),
        // then the velocity and acceleration of its origin (central differences).
        internal static double[] Track(double[][] motions, double[] p0, double h)
        {
            double[] a = Mul(motions[1], p0), b = Mul(motions[2], p0), c = Mul(motions[3], p0);
            var r = new double[22];
            Array.Copy(b, r, 16);
            for (int i = 0; i < 3; i++)
            {
                int o = 4 * i + 3;
                r[16 + i] = (c[o] - a[o]) / (2 * h);
                r[19 + i] = (c[o] - 2 * b[o] + a[o]) / (h * h);
            }
            return r;
        }

        // Translation and rotation of the 4x4 m, then velocity and acceleration from a Track result.
        internal static double[] PoseVelAcc(double[] m, double[] track)
        {
            return new[]
            {
                m[3], m[7], m[11], m[0], m[1], m[2], m[4], m[5], m[6], m[8], m[9], m[10],
                track[16], track[17], track[18], track[19], track[20], track[21]
            };
        }

        // Angular velocity of the five motions at index j, from R' R^T.
        internal static double[] Omega(double[][] motions, int j, double h)
        {
            var w = new double[9];
            for (int r = 0; r < 3; r++)
                for (int k = 0; k < 3; k++)
                    for (int q = 0; q < 3; q++)
                        w[3 * r + k] += (motions[j + 1][4 * r + q] - motions[j - 1][4 * r + q]) * motions[j][4 * k + q] / (2 * h);
            return new[] { (w[7] - w[5]) / 2, (w[2] - w[6]) / 2, (w[3] - w[1]) / 2 };
        }

        // The value of a formula in time and pi at t, worked out by DataTable.Compute.
        internal static double Evaluate(string formula, double t)
        {
            string e = Regex.Replace(formula, @"\btime\b", Number(t));
            e = Regex.Replace(e, @"\bpi\b", Number(Math.PI));
            return Convert.ToDouble(new DataTable().Compute(e, ""), CultureInfo.InvariantCulture);
        }

        static string Number(double x)
        {
            return "(" + x.ToString("R", CultureInfo.InvariantCulture) + ")";
        }
    }
}
