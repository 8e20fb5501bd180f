// Stand-in: a small working replacement of the INMotion2010a solver library.
// The entry class: it makes assemblies and solves the last one on a worker thread, frame by frame,
// passing each frame's time and any error on as messages. A part held by a revolute joint turns by
// its rotation formula, one held by a fixed joint rides along with the other side, and a free part
// flies under gravity with its initial velocities (dynamic) or stays put (kinematic).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace INMotion2010a
{
    public class INMotion2010aClass
    {
        readonly object gate = new object();
        readonly Queue<string> messages = new Queue<string>();
        bool running;
        short frames;
        CSMAssembly newest;

        public object AddAssembly() { newest = new CSMAssembly(); return newest; }
        public void StartDynamic() { Start(true); }
        public void StartKinematic() { Start(false); }

        public bool IsSimulating() { lock (gate) return running || messages.Count > 0; }
        public short NumberOfFrames() { lock (gate) return frames; }
        public bool CheckFrame(short frame) { lock (gate) return frame >= 1 && frame <= frames; }

        // The next message; waits for one while the solve runs, "" when none is left.
        public string Messages()
        {
            lock (gate)
            {
                while (running && messages.Count == 0) Monitor.Wait(gate);
                return messages.Count > 0 ? messages.Dequeue() : "";
            }
        }

        void Start(bool dynamic)
        {
            CSMAssembly assembly = newest;
            lock (gate) { frames = 0; messages.Clear(); running = true; }
            new Thread(() => Solve(assembly, dynamic)) { IsBackground = true }.Start();
        }

        void Post(string message)
        {
            lock (gate) { messages.Enqueue(message); Monitor.PulseAll(gate); }
        }

        // Posts the last message (if any) and ends the solve in one step, so a caller that saw
        // IsSimulating() true always gets a message.
        void Finish(string message, int count)
        {
            lock (gate)
            {
                if (message != null) messages.Enqueue(message);
                frames = (short)count;
                running = false;
                Monitor.PulseAll(gate);
            }
        }

        void Solve(CSMAssembly assembly, bool dynamic)
        {
            try
            {
                Connect(assembly);
                CSMSimulation s = assembly.Simulation;
                double span = s.Tend - s.Tstart;
                // Frames every Hout from Tstart up to Tend; the tolerance keeps Tend itself when
                // the span is a whole number of steps but its quotient falls just short.
                int count = (int)Math.Floor(span / s.Hout + 1e-9) + 1;
                // Velocities and accelerations come from motions 1e-4 of the span around each frame time.
                assembly.H = 1e-4 * (span > 0 ? span : 1);
                assembly.Times = new double[Math.Max(count, 0)];
                foreach (CSMPart p in assembly.Parts) p.Motions = new double[assembly.Times.Length][][];
                for (int k = 0; k < count; k++)
                {
                    double t = s.Tstart + k * s.Hout;
                    assembly.Times[k] = t;
                    foreach (CSMPart p in assembly.Parts)
                    {
                        p.Motions[k] = new double[5][];
                        for (int j = 0; j < 5; j++)
                            p.Motions[k][j] = Motion(assembly, p, t + (j - 2) * assembly.H, dynamic, 0);
                    }
                    string message = string.Format(CultureInfo.InvariantCulture, "Frame {0} of {1}: t = {2:G10}", k + 1, count, t);
                    if (k < count - 1) Post(message); else Finish(message, count);
                }
                if (count < 1) Finish(null, 0);
            }
            catch (Exception e)
            {
                Finish("Error: " + e.Message, 0);
            }
        }

        // Gives each part held by a joint its drive (the first joint that holds it). J's part
        // moves relative to I's owner; when only I's side is a part, that part turns the opposite
        // way relative to the ground. A revolute joint without a rotation holds its angle.
        static void Connect(CSMAssembly assembly)
        {
            var byName = new Dictionary<string, CSMMarker>();
            foreach (CSMMarker m in assembly.Markers) byName[m.FullName()] = m;
            foreach (CSMPart p in assembly.Parts)
            {
                p.Drive = null;
                foreach (CSMMarker m in p.Markers) byName[m.FullName()] = m;
            }
            foreach (IJoint joint in assembly.Joints)
            {
                CSMMarker i = byName[joint.MarkerI], j = byName[joint.MarkerJ];
                CSMPart moving = j.Part ?? i.Part;
                var revolute = joint as CSMRevoluteJoint;
                if (revolute != null) revolute.Moving = moving;
                if (moving == null || moving.Drive != null) continue;
                string formula = revolute != null && revolute.Motion != null ? revolute.Motion.Rotation : null;
                double[] g = i.Placement();
                moving.Drive = new Drive
                {
                    Base = j.Part != null ? i.Part : null,
                    Axis = new[] { g[2], g[6], g[10] },
                    Point = new[] { g[3], g[7], g[11] },
                    Sign = j.Part != null ? 1 : -1,
                    Formula = formula,
                    Angle0 = formula == null ? 0 : Rigid.Evaluate(formula, assembly.Simulation.Tstart)
                };
            }
        }

        // The rigid motion carrying the part from its placement at Tstart to its placement at t.
        static double[] Motion(CSMAssembly assembly, CSMPart p, double t, bool dynamic, int depth)
        {
            if (p == null || depth > assembly.Parts.Count) return Rigid.Identity(); // ground, or a cycle of joints
            Drive d = p.Drive;
            if (d != null)
            {
                double angle = d.Formula == null ? 0 : d.Sign * (Rigid.Evaluate(d.Formula, t) - d.Angle0);
                return Rigid.Mul(Motion(assembly, d.Base, t, dynamic, depth + 1), Rigid.Turn(d.Axis, angle, d.Point));
            }
            if (!dynamic) return Rigid.Identity();
            double dt = t - assembly.Simulation.Tstart;
            double[] w = p.OmeOfO, v = p.vOfO, g = assembly.Gravity;
            double[] m = Rigid.Turn(w, Math.Sqrt(w[0] * w[0] + w[1] * w[1] + w[2] * w[2]) * dt, new[] { p.MFf[3], p.MFf[7], p.MFf[11] });
            for (int i = 0; i < 3; i++) m[4 * i + 3] += v[i] * dt + g[i] * dt * dt / 2;
            return m;
        }
    }

    // How a joint drives a part: a turn about Axis through Point (global, at Tstart) by
    // Sign * (angle(t) - Angle0), carried along with Base (null: the ground).
    internal class Drive
    {
        internal CSMPart Base;
        internal double[] Axis;
        internal double[] Point;
        internal double Sign;
        internal string Formula;
        internal double Angle0;
    }
}
