using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using static MotionAddon.Tests.Session;

namespace MotionAddon.Tests
{
    /// <summary>Solving the model, playing it back, and the solver's rules they rest on.</summary>
    [Collection("host")]
    public class SimulationTests
    {
        /// <summary>
        /// A new project with a 4x4x4 box part at (x,0,0), an assembly marker "Ground" at the
        /// origin, a part marker "Pin" at the box's centre and, unless jointType is null, a joint
        /// "Hinge" between them; Tend as given (Hout 0.01). Returns the box.
        /// </summary>
        private static ObjectId Mechanism(string part, double x, string jointType, double tend = 1)
        {
            NewProject();
            var box = Box(x + ",0,0");
            Ui(() => Explorer.AddACMPart(part, box));
            GroundMarker("Ground", "0,0,0");
            PartMarker(part, "Pin", x + ",0,0");
            if (jointType != null) Ui(() => Explorer.AddACMJoint("Hinge", "Ground", "Pin", jointType));
            Ui(() => Explorer.AddACMSimulation(0, tend, 0.01, 1e-9, 1, 1e-6));
            return box;
        }

        /// <summary>Simulation button > Start Simulation, then what the Simulator shows; the Simulator stays open for more.</summary>
        private static string StartSimulation(Action<DSimulator> after = null)
        {
            string shown = null;
            Modal<DSimulator>(() => Click(Explorer, "SimulationButton"), d =>
            {
                Field<TextBox>(d, "SimulationMessageTextBox").Clear();
                Click(d, "StartSimulationButton");
                shown = Field<TextBox>(d, "SimulationMessageTextBox").Text;
                after?.Invoke(d);
                d.Close();
            });
            return shown;
        }

        private static double[] LastFrame(ACMPart part) { return (double[])part.cPosRotMatVelAccData[part.cPosRotMatVelAccData.Count - 1]; }

        /// <summary>p turned about the z axis through the origin.</summary>
        private static Point3d TurnedAboutZ(Point3d p, double angle)
        {
            return new Point3d(p.X * Math.Cos(angle) - p.Y * Math.Sin(angle), p.X * Math.Sin(angle) + p.Y * Math.Cos(angle), p.Z);
        }

        [Fact]
        public void StartSimulationSolvesTheModelFrameByFrame()
        {
            Mechanism("Arm", 10, "RevoluteZ");
            var shown = StartSimulation();
            Assert.Contains("Done Collecting Data...", shown);
            Assert.Contains("Frame 101 of 101", shown);
            Assert.EndsWith("Process End..." + Environment.NewLine, shown);
            Assert.Equal(101, ACMExplorer.COMCADSM.NumberOfFrames());
            Assert.Equal(0.01, Model.aCSMAssembly.TimeAt(2), 12);
            Assert.Equal(1, Model.aCSMAssembly.TimeAt(101), 12);
            var frames = Model.cACMPart.Cast<ACMPart>().Single().cPosRotMatVelAccData;
            Assert.Equal(101, frames.Count);
            // A quarter of the way the arm has turned a quarter turn about the ground marker's z axis.
            var quarter = (double[])frames[25];
            Assert.Equal(new double[] { 0, 0, 0, 0, -1, 0, 1, 0, 0 }, quarter.Take(9).Select(v => Math.Round(v, 9) + 0.0));

            // A second run collects its own frames only.
            StartSimulation();
            Assert.Equal(101, frames.Count);

            // Frames stop at Tend: steps of 0.35 up to 1 make 0, 0.35 and 0.7.
            Ui(() => Explorer.AddACMSimulation(0, 1, 0.35, 1e-9, 1, 1e-6));
            StartSimulation();
            Assert.Equal(3, ACMExplorer.COMCADSM.NumberOfFrames());

            // With no project the Simulator says it failed.
            var project = ACMExplorer.aACMAssembly;
            ACMExplorer.aACMAssembly = null;
            try { Assert.Contains("Failed...", StartSimulation()); }
            finally { ACMExplorer.aACMAssembly = project; }
        }

        [Fact]
        public void AnimationPlaysTheSolvedFramesAndReturnsTheSolidsToTheStart()
        {
            // The stored settings reach the solver: a quarter turn in 26 frames, of a crank and a
            // rod turning about a pin on the crank.
            var crank = Mechanism("Crank", 10, "RevoluteZ", 0.25);
            var rod = Box("20,0,0");
            Ui(() => Explorer.AddACMPart("Rod", rod));
            PartMarker("Crank", "Elbow", "15,0,0");
            PartMarker("Rod", "Knuckle", "15,0,0");
            Ui(() => Explorer.AddACMJoint("Knee", "Elbow", "Knuckle", "RevoluteZ"));
            StartSimulation(d => Click(d, "b_Animation"));
            Assert.Equal(26, ACMExplorer.COMCADSM.NumberOfFrames());
            Near(new Point3d(10, 0, 0), Centroid(crank));
            Near(new Point3d(20, 0, 0), Centroid(rod));
            Command("testa");
            Near(new Point3d(10, 0, 0), Centroid(crank));
            Near(new Point3d(20, 0, 0), Centroid(rod));

            // With no settings stored, the defaults: a full turn.
            Ui(() => Model.aACMSimulation = null);
            StartSimulation();
            Assert.Equal(101, ACMExplorer.COMCADSM.NumberOfFrames());
        }

        [Fact]
        public void TimerAndFrameCommandsStepTheSolid()
        {
            var box = Mechanism("Flywheel", 10, "RevoluteZ");
            StartSimulation();
            Command("f2");
            Near(TurnedAboutZ(new Point3d(10, 0, 0), 2 * Math.PI * 0.01), Centroid(box));
            // Each frame shows its own pose, from whatever frame the solid showed.
            Ui(() => Explorer.MovePartByFrame(3));
            Near(TurnedAboutZ(new Point3d(10, 0, 0), 2 * Math.PI * 0.02), Centroid(box));

            // The timer (one tick a second, one frame a tick, on the palette's thread) moves the solid
            // on until dt stops it.
            var before = Centroid(box);
            bool onUiThread = true;
            var shown = new System.Collections.Generic.List<int>();
            System.Timers.ElapsedEventHandler tick = (s, e) => { onUiThread &= !Host.MainWindow.InvokeRequired; shown.Add(ACMExplorer.Shown_Frame); };
            ACMExplorer.aTimer.Elapsed += tick;
            Command("et");
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (shown.Count < 2 && waited.Elapsed.TotalSeconds < 60) Thread.Sleep(50);
            Command("dt");
            ACMExplorer.aTimer.Elapsed -= tick;
            Assert.True((Centroid(box) - before).Length > 0.1, "the timer moved nothing");
            Assert.True(onUiThread, "a tick ran off the palette's thread");
            Assert.Equal(shown[0] + 1, shown[1]);
            Thread.Sleep(1500);
            var stopped = Centroid(box);
            Thread.Sleep(1500);
            Near(stopped, Centroid(box));
        }

        [Fact]
        public void PlayerTurnsEachMovingPartByItsRotation()
        {
            var box = Mechanism("Propeller", 10, null);
            foreach (var line in new[] { "90", "0,0,0", "0,0,1" }) Host.Type(line);
            NodeMenu("Drawing1/Parts/Propeller", "PartMenu", "Prescribed Motion", "Rotation");
            StartSimulation(d => Click(d, "PlayerButton"));
            var player = Ui(() => Application.OpenForms.OfType<DPlayer>().Single());
            Ui(() => Click(player, "Play"));
            Near(TurnedAboutZ(new Point3d(10, 0, 0), 90 * 0.0175), Centroid(box));
            Ui(() => Click(player, "Close"));
        }

        [Fact]
        public void FixedJointCarriesItsPartWithTheOtherSide()
        {
            // Arm turns about the ground; Hand, fixed to Arm, turns with it.
            Mechanism("Arm", 10, "RevoluteZ", 0.25);
            Ui(() => Explorer.AddACMPart("Hand", Box("20,0,0")));
            PartMarker("Hand", "Wrist", "15,0,0");
            Ui(() => Explorer.AddACMJoint("Weld", "Pin", "Wrist", "Fixed"));
            Assert.Contains("Process End...", StartSimulation());
            var hand = LastFrame(Model.cACMPart.Cast<ACMPart>().Last());
            Assert.Equal(new double[] { 0, 0, 0, 0, -1, 0, 1, 0, 0 }, hand.Take(9).Select(v => Math.Round(v, 9) + 0.0));

            // Fixed to the ground, a part stays where it is.
            Mechanism("Post", 10, "Fixed");
            Assert.Contains("Process End...", StartSimulation());
            Assert.Equal(new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 }, LastFrame(Model.cACMPart.Cast<ACMPart>().Single()).Take(12).Select(v => Math.Round(v, 9) + 0.0));
        }

        [Fact]
        public void FreePartFallsUnderGravityInDynamicsOnly()
        {
            Mechanism("Stone", 10, null);
            StartSimulation();
            // Gravity is 10 along x: half of g t^2 at t = 1.
            Assert.Equal(new double[] { 5, 0, 0 }, LastFrame(Model.cACMPart.Cast<ACMPart>().Single()).Take(3).Select(v => Math.Round(v, 6)));

            Ui(() => Explorer.StartKinematic());
            while (ACMExplorer.COMCADSM.IsSimulating()) ACMExplorer.COMCADSM.Messages();
            Assert.Equal(new double[] { 0, 0, 0 }, Model.cACMPart.Cast<ACMPart>().Single().aCSMPart.PosRotMatVelAccData(101).Take(3));
        }

        [Fact]
        public void TestSimulationSolvesItsOneRevoluteModel()
        {
            Ui(() => Explorer.testsimulation());
            Ui(() => Explorer.StartKinematic());
            while (ACMExplorer.COMCADSM.IsSimulating()) ACMExplorer.COMCADSM.Messages();
            Assert.Equal(11, ACMExplorer.COMCADSM.NumberOfFrames());
        }
    }
}
