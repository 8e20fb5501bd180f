// Stand-in: a small working replacement of the INMotion2010a solver library.
// The model: an assembly holds markers, parts (with markers and a mass marker), revolute and
// fixed joints and the simulation parameters. After a solve each part keeps, per frame, its
// motion from Tstart; part, marker, assembly and joint data are worked out from those motions.
using System;
using System.Collections.Generic;

namespace INMotion2010a
{
    public class CSMAssembly
    {
        internal readonly List<CSMMarker> Markers = new List<CSMMarker>();
        internal readonly List<CSMPart> Parts = new List<CSMPart>();
        internal readonly List<IJoint> Joints = new List<IJoint>();
        internal readonly CSMSimulation Simulation = new CSMSimulation();
        internal double[] Times = new double[0];
        internal double H; // time step of the difference quotients

        public string Name { get; set; } = "";
        public double[] Gravity { get; set; } = new double[3];

        public CSMMarker AddMarker() { var m = new CSMMarker(this, null); Markers.Add(m); return m; }
        public CSMPart AddPart() { var p = new CSMPart(this); Parts.Add(p); return p; }
        public CSMRevoluteJoint AddRevoluteJoint() { var j = new CSMRevoluteJoint(this); Joints.Add(j); return j; }
        public CSMFixedJoint AddFixedJoint() { var j = new CSMFixedJoint(); Joints.Add(j); return j; }
        public CSMSimulation SimulationParameters() { return Simulation; }
        public double TimeAt(short frame) { return Times[frame - 1]; }

        // For each part in the order added: its centre's position, velocity and acceleration.
        public double[] PosVelAccData(short frame)
        {
            var data = new List<double>();
            foreach (CSMPart p in Parts)
            {
                double[] r = Rigid.Track(p.Motions[frame - 1], p.MFf, H);
                data.AddRange(new[] { r[3], r[7], r[11], r[16], r[17], r[18], r[19], r[20], r[21] });
            }
            return data.ToArray();
        }
    }

    public class CSMPart
    {
        internal readonly CSMAssembly Assembly;
        internal readonly List<CSMMarker> Markers = new List<CSMMarker>();
        internal CSMMassMarker MassMarker;
        internal Drive Drive;
        internal double[][][] Motions = new double[0][][]; // per frame: motions at t-2h, t-h, t, t+h, t+2h

        internal CSMPart(CSMAssembly assembly) { Assembly = assembly; }

        public string Name { get; set; } = "";
        public double[] MFf { get; set; } = Rigid.Identity();
        public double[] vOfO { get; set; } = new double[3];
        public double[] OmeOfO { get; set; } = new double[3];

        public CSMMassMarker AddMassMarker() { MassMarker = new CSMMassMarker(); return MassMarker; }
        public CSMMarker AddMarker() { var m = new CSMMarker(Assembly, this); Markers.Add(m); return m; }

        // The motion X' = R*X + T from Tstart to the frame (T, R), then its centre's velocity and acceleration.
        public double[] PosRotMatVelAccData(short frame)
        {
            double[][] m = Motions[frame - 1];
            return Rigid.PoseVelAcc(m[2], Rigid.Track(m, MFf, Assembly.H));
        }
    }

    public class CSMMarker
    {
        internal readonly CSMAssembly Assembly;
        internal readonly CSMPart Part; // null: the marker is on the ground

        internal CSMMarker(CSMAssembly assembly, CSMPart part) { Assembly = assembly; Part = part; }

        public string Name { get; set; } = "";
        public double[] MFf { get; set; } = Rigid.Identity();

        public string FullName() { return Assembly.Name + "." + (Part == null ? "" : Part.Name + ".") + Name; }

        // Global placement at Tstart.
        internal double[] Placement() { return Part == null ? MFf : Rigid.Mul(Part.MFf, MFf); }

        double[] Track(short frame)
        {
            return Rigid.Track(Part == null ? Rigid.Still : Part.Motions[frame - 1], Placement(), Assembly.H);
        }

        public double[] PosRotMatVelAccData(short frame) { double[] r = Track(frame); return Rigid.PoseVelAcc(r, r); }
        public double[] Pos4by4VelAccData(short frame) { return Track(frame); }
    }

    public class CSMMassMarker
    {
        public double Mass { get; set; }
        public double[] IxxIyyIzzIxyIxzIyzCM { get; set; } = new double[6];
    }

    internal interface IJoint
    {
        string MarkerI { get; }
        string MarkerJ { get; }
    }

    public class CSMRevoluteJoint : IJoint
    {
        internal readonly CSMAssembly Assembly;
        internal CSMRotationalMotion Motion;
        internal CSMPart Moving; // set by a solve

        internal CSMRevoluteJoint(CSMAssembly assembly) { Assembly = assembly; }

        public string MarkerI { get; set; } = "";
        public string MarkerJ { get; set; } = "";

        public CSMRotationalMotion AddRotation() { Motion = new CSMRotationalMotion(); return Motion; }

        // Force m*(a - g) and torque I*alpha + omega x (I*omega) on the part the joint moves;
        // the inertia components are matrix entries in the part's frame, turned to global axes.
        public double[] ForceTorqueData(short frame)
        {
            var f = new double[6];
            CSMPart p = Moving;
            if (p == null || p.MassMarker == null) return f;
            double[][] m = p.Motions[frame - 1];
            double h = Assembly.H;
            double[] track = Rigid.Track(m, p.MFf, h);
            double[] w = Rigid.Omega(m, 2, h), w1 = Rigid.Omega(m, 1, h), w3 = Rigid.Omega(m, 3, h);
            double[] c = p.MassMarker.IxxIyyIzzIxyIxzIyzCM;
            double[] body = { c[0], c[3], c[4], c[3], c[1], c[5], c[4], c[5], c[2] };
            var inertia = new double[9];
            for (int r = 0; r < 3; r++)
                for (int k = 0; k < 3; k++)
                    for (int a = 0; a < 3; a++)
                        for (int b = 0; b < 3; b++)
                            inertia[3 * r + k] += track[4 * r + a] * body[3 * a + b] * track[4 * k + b];
            var iw = new double[3];
            var ia = new double[3];
            for (int r = 0; r < 3; r++)
                for (int k = 0; k < 3; k++)
                {
                    iw[r] += inertia[3 * r + k] * w[k];
                    ia[r] += inertia[3 * r + k] * (w3[k] - w1[k]) / (2 * h);
                }
            for (int i = 0; i < 3; i++)
                f[i] = p.MassMarker.Mass * (track[19 + i] - Assembly.Gravity[i]);
            f[3] = ia[0] + w[1] * iw[2] - w[2] * iw[1];
            f[4] = ia[1] + w[2] * iw[0] - w[0] * iw[2];
            f[5] = ia[2] + w[0] * iw[1] - w[1] * iw[0];
            return f;
        }
    }

    public class CSMFixedJoint : IJoint
    {
        public string MarkerI { get; set; } = "";
        public string MarkerJ { get; set; } = "";
    }

    public class CSMRotationalMotion
    {
        public string Rotation { get; set; }
    }

    public class CSMSimulation
    {
        public double Tstart { get; set; }
        public double Tend { get; set; }
        public double Hout { get; set; }
        public double Hmin { get; set; }
        public double Hmax { get; set; }
        public double ErrorTolerance { get; set; }
    }
}
