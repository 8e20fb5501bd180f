using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Xunit;
using static MotionAddon.Tests.Session;

namespace MotionAddon.Tests
{
    /// <summary>The constraint dialog and the MotionEngine test commands.</summary>
    [Collection("host")]
    public class ToolTests
    {
        private static Line[] Outlined() { return TransientManager.CurrentTransientManager.Shown.Cast<Line>().ToArray(); }

        [Fact]
        public void ConstraintDialogOutlinesThePickedFaceAndRemovesIt()
        {
            var box = Box("0,0,0", 10);
            Command("AddConstraint");
            var dialog = Ui(() => Application.OpenForms.OfType<DAddContraint>().Single());
            Assert.True(Ui(() => dialog.Visible));

            Host.Type(HandleOf(box) + " 1,2,5");
            Ui(() => Click(dialog, "Add"));
            var edges = Outlined();
            Assert.Equal(4, edges.Length);
            Assert.All(edges, e => Assert.Equal(1, e.ColorIndex));
            Assert.All(edges, e => { Assert.Equal(5, e.StartPoint.Z, 9); Assert.Equal(5, e.EndPoint.Z, 9); });
            Assert.True(Ui(() => dialog.Visible));

            Ui(() => Click(dialog, "Remove"));
            Assert.Empty(Outlined());
            Ui(() => Click(dialog, "Close"));
            Assert.False(Ui(() => dialog.Visible));

            // Closed by the user, the dialog opens again.
            Command("AddConstraint");
            Ui(() => dialog.Close());
            Assert.DoesNotContain("failed", Said(() => Command("AddConstraint")));
            Assert.True(Ui(() => dialog.Visible));
            Ui(() => Click(dialog, "Close"));
        }

        [Fact]
        public void MotionEngineCommandsTurnTheirTestBox()
        {
            // AB draws the 10x10x10 box at the origin and turns it 30 degrees about the axis from
            // (-3,4,0) towards -y; AC turns it 359 steps of 0.0175 about the axis through (0,4,0)
            // towards -y.
            var box = NewSolid(() => Command("AB"));
            var afterAB = Turned(Point3d.Origin, new Point3d(-3, 0, 0), 0.5236);
            Near(afterAB, Centroid(box));
            Command("AC");
            var afterAC = Turned(afterAB, Point3d.Origin, 359 * 0.0175);
            Near(afterAC, Centroid(box));
        }

        /// <summary>p turned by angle about the axis through centre along -y.</summary>
        private static Point3d Turned(Point3d p, Point3d centre, double angle)
        {
            double x = p.X - centre.X, z = p.Z - centre.Z;
            return new Point3d(centre.X + x * Math.Cos(angle) - z * Math.Sin(angle), p.Y, centre.Z + x * Math.Sin(angle) + z * Math.Cos(angle));
        }
    }
}
