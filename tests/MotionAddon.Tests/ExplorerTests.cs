/*
 * Tests the explorer palette by working its own buttons, menus, tree and dialogs on the host's UI
 * thread, then reading the results back from the assembly model, the tree and the drawing. Every
 * test shares one host session through the "host" collection, so most tests begin with NewProject
 * to get a fresh assembly named "Drawing1". Dialog steps run inside Modal, which types its extra
 * lines before the opening click, so those lines answer the point or object prompts the dialog
 * raises. Tree paths such as "Drawing1/Parts/P" are walked by node text, and a missing node comes
 * back null.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using static MotionAddon.Tests.Session;

namespace MotionAddon.Tests
{
    /// <summary>Building the model in the explorer palette: the tree, its menus and its dialogs.</summary>
    [Collection("host")]
    public class ExplorerTests
    {
        /// <summary>
        /// Keeps the tree order, so Assert.Equal on the result checks both the node names and their
        /// order.
        /// </summary>
        private static string[] Texts(TreeNodeCollection nodes) { return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); }

        [Fact]
        public void NewProjectBuildsTheAssemblyTree()
        {
            NewProject();
            Assert.Equal("Drawing1", Model.Name);
            Assert.Equal(new[] { "Parts", "Markers", "Joints", "Moving Parts", "Setting" }, Ui(() => Texts(Node("Drawing1").Nodes)));
            Assert.Equal(new[] { "Simulation", "Playback", "Gravity" }, Ui(() => Texts(Node("Drawing1/Setting").Nodes)));
        }

        [Fact]
        public void NewPartTakesThePickedSolidAndRefusesAnEmptyOrKnownName()
        {
            NewProject();
            var box = Box("20,0,0");
            // The box's handle is typed before the dialog opens, so it answers the pick that
            // SelectSolidButton starts; the part's ObjectID must then be that same box.
            Modal<DAddPart>(() => Click(Explorer, "MNewPartInsert"),
                d => { SetText(d, "NameTBox", "Wheel"); Click(d, "SelectSolidButton"); Click(d, "OKButton"); }, HandleOf(box));
            Assert.NotNull(Ui(() => Node("Drawing1/Parts/Wheel/Markers")));
            Assert.Equal(box, Model.cACMPart.Cast<ACMPart>().Single().ObjectID);

            // OK with no name must leave the dialog open; OK with "Wheel", already used by this
            // project, must also leave it open; Cancel then closes it, so the project still has
            // one part.
            Modal<DAddPart>(() => Click(Explorer, "MNewPartInsert"), d =>
            {
                Click(d, "OKButton");
                SetText(d, "NameTBox", "Wheel");
                Click(d, "OKButton");
                Assert.True(d.Visible);
                Click(d, "CancelBtn");
            });
            Assert.Single(Model.cACMPart);

            // A new project takes the name again.
            NewProject();
            Modal<DAddPart>(() => Click(Explorer, "MNewPartInsert"), d =>
            {
                SetText(d, "NameTBox", "Wheel");
                Click(d, "OKButton");
                // Checked inside the dialog callback, right after OK, while the modal dialog is
                // still on the call stack.
                Assert.Equal("Wheel", Model.cACMPart.Cast<ACMPart>().Single().Name);
            });
        }

        [Fact]
        public void MarkersArePlacedAtTheTypedPoints()
        {
            NewProject();
            Ui(() => Explorer.AddACMPart("Link", Box("30,0,0")));
            // The typed "30,0,5" answers the point prompt that follows OK, so the assembly marker
            // lands there.
            Modal<DAddASMMarker>(() => NodeMenu("Drawing1", "AssemblyMenu", "Insert", "Marker"),
                d => { SetText(d, "NameTBox", "Pivot"); Click(d, "OKButton"); }, "30,0,5");
            PartMarker("Link", "Tip", "32,1,0");

            var pivot = Open<BlockReference>(Model.cACMMarker.Cast<ACMMarker>().Single().ObjectID);
            // The block reference is named "Marker" whatever name the tree node gets.
            Assert.Equal("Marker", pivot.Name);
            Near(new Point3d(30, 0, 5), pivot.Position);
            // A part marker sits in its part's own marker collection, not the assembly's, and
            // records the part's name.
            var tip = Model.cACMPart.Cast<ACMPart>().Single().cACMMarker.Cast<ACMMarker>().Single();
            Assert.Equal("Link", tip.PartName);
            Near(new Point3d(32, 1, 0), Open<BlockReference>(tip.ObjectID).Position);
            Assert.NotNull(Ui(() => Node("Drawing1/Markers/Pivot")));
            Assert.NotNull(Ui(() => Node("Drawing1/Parts/Link/Markers/Tip")));

            // An empty name adds nothing and asks for no point.
            Modal<DAddASMMarker>(() => NodeMenu("Drawing1", "AssemblyMenu", "Insert", "Marker"),
                d => { Click(d, "OKButton"); Assert.True(d.Visible); Click(d, "CancelBtn"); });
            Assert.Single(Model.cACMMarker);
        }

        [Fact]
        public void PositionAngleShowsTheMarkersOffsetAndMovesItToTheTypedOne()
        {
            NewProject();
            Ui(() => Explorer.AddACMPart("Crank", Box("40,0,0")));
            PartMarker("Crank", "Pin", "41,0,0");
            var pin = Model.cACMPart.Cast<ACMPart>().Single().cACMMarker.Cast<ACMMarker>().Single();
            // The pin at 41,0,0 on a box centred at 40,0,0 shows X as 1, an offset from the box
            // centre. Typing X 2 and Y 3 then moves it to 40+2, 0+3, 0, which is 42,3,0.
            Modal<DEditMarker>(() => NodeMenu("Drawing1/Parts/Crank/Markers/Pin", "MarkerMenu", "Position/Angle"), d =>
            {
                Assert.Equal(1, double.Parse(Field<TextBox>(d, "XTBox").Text));
                // A non-number makes OK change nothing, so the pin stays at 41,0,0 and the dialog
                // stays open for the next try.
                SetText(d, "XTBox", "two");
                Click(d, "OKButton");
                Near(new Point3d(41, 0, 0), Open<BlockReference>(pin.ObjectID).Position);
                SetText(d, "XTBox", "2");
                SetText(d, "YTBox", "3");
                Click(d, "OKButton");
            });
            Near(new Point3d(42, 3, 0), Open<BlockReference>(pin.ObjectID).Position);
        }

        [Fact]
        public void JointDialogsAddFixedAndRevoluteJointsBetweenListedMarkers()
        {
            NewProject();
            GroundMarker("Base", "0,0,0");
            GroundMarker("Top", "0,0,9");
            Modal<DAddJoint>(() => Click(Explorer, "MI_Fixed"), d =>
            {
                // Both marker lists hold the assembly markers in the order they were added.
                Assert.Equal(new[] { "Base", "Top" }, Field<ComboBox>(d, "MarkerIComboBox").Items.Cast<string>());
                SetText(d, "JointNameTBox", "Weld");
                SetText(d, "MarkerIComboBox", "Base");
                SetText(d, "MarkerJComboBox", "Top");
                SetText(d, "CB_JointType", "Fixed");
                Click(d, "AddButton");
                Click(d, "OKButton");
            });
            Assert.NotNull(Ui(() => Node("Drawing1/Joints/Weld/Markers/Top")));

            // Opened again, the joint dialog lists the marker added since.
            GroundMarker("Side", "9,0,0");
            // Only the marker list is checked; OK here adds no joint, as the two-joint count below
            // shows.
            Modal<DAddJoint>(() => Click(Explorer, "MJointInsert"), d =>
            {
                Assert.Equal(new[] { "Base", "Top", "Side" }, Field<ListBox>(d, "MarkerlistBox").Items.Cast<string>());
                Click(d, "OKButton");
            });

            // Before the name is set, the first Add adds nothing; the second Add, now named
            // "Hinge", adds the one RevoluteZ joint.
            Modal<DAddRevoluteJoint>(() => Click(Explorer, "MI_RevoluteZ"), d =>
            {
                Assert.Equal(new[] { "Base", "Top", "Side" }, Field<ComboBox>(d, "MarkerJComboBox").Items.Cast<string>());
                SetText(d, "MarkerIComboBox", "Base");
                SetText(d, "MarkerJComboBox", "Side");
                Click(d, "AddButton");
                SetText(d, "JointNameTBox", "Hinge");
                Click(d, "AddButton");
                Click(d, "OKButton");
            });
            Assert.Equal(new[] { "Fixed", "RevoluteZ" }, Model.cACMJoint.Cast<ACMJoint>().Select(j => j.JointType));
            Assert.Equal("Side", Model.cACMJoint.Cast<ACMJoint>().Last().MarkerJ);
        }

        [Fact]
        public void SimulationSettingsShowTheDefaultsAndStoreNumbersOnly()
        {
            NewProject();
            var setting = Field<ContextMenuStrip>(Explorer, "Setting");
            // OnMouseClick is protected, so reflection raises the click on the Setting menu while
            // the Simulation node is selected.
            MethodInfo mouseClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
            Modal<DSimulationSetting>(() =>
            {
                Tree.SelectedNode = Node("Drawing1/Setting/Simulation");
                mouseClick.Invoke(setting, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            }, d =>
            {
                // A new project shows these defaults before any settings are stored.
                Assert.Equal(0.01, double.Parse(Field<TextBox>(d, "HoutTBox").Text));
                Assert.Equal(1e-9, double.Parse(Field<TextBox>(d, "HminTBox").Text));
                SetText(d, "TendTBox", "later");
                Click(d, "OKButton");
                // A non-number Tend stores nothing and keeps the dialog open, so the second OK
                // still has a dialog to act on.
                Assert.Null(Model.aACMSimulation);
                SetText(d, "TendTBox", "2");
                Click(d, "OKButton");
            });
            Assert.Equal(2, Model.aACMSimulation.Tend);
            // Stored from the dialog fields, so the untouched Hout keeps its shown default.
            Assert.Equal(0.01, Model.aACMSimulation.Hout);
        }

        [Fact]
        public void SketchGivesThePartTheNextSolidAndTheRefreshedTreeKeepsTheModel()
        {
            NewProject();
            GroundMarker("Hub", "50,0,0");
            // A part with no solid yet; Sketch below gives it the next solid drawn.
            Ui(() => Explorer.AddACMPart("Blade", ObjectId.Null));
            PartMarker("Blade", "Edge", "52,0,0");
            Ui(() => Explorer.AddACMJoint("Axle", "Hub", "Edge", "RevoluteZ"));
            // The menu runs before the box exists, so the box drawn next is what the part takes.
            NodeMenu("Drawing1/Parts/Blade", "PartMenu", "Sketch");
            var box = Box("51,0,0");
            Assert.Equal(box, Model.cACMPart.Cast<ACMPart>().Single().ObjectID);
            // The tree is rebuilt after the sketch, and the marker and joint nodes must come back
            // from the model.
            Assert.NotNull(Ui(() => Node("Drawing1/Markers/Hub")));
            Assert.NotNull(Ui(() => Node("Drawing1/Parts/Blade/Markers/Edge")));
            Assert.NotNull(Ui(() => Node("Drawing1/Joints/Axle/Markers/Edge")));
        }

        [Fact]
        public void PrescribedRotationAddsAMovingPartUnlessTheAngleIsCancelled()
        {
            NewProject();
            Ui(() => Explorer.AddACMPart("Rotor", Box("60,0,0")));
            // An empty answer to the angle prompt cancels the rotation, so no moving part is
            // added.
            Host.Type("");
            NodeMenu("Drawing1/Parts/Rotor", "PartMenu", "Prescribed Motion", "Rotation");
            Assert.DoesNotContain(Explorer.MovingPartsArray.Cast<classMovingPart>(), m => m.ObjectName == "Rotor");

            // Angle 90, then a base point and a second axis point; the axis is their difference,
            // (60,0,2) - (60,0,0) = (0,0,2).
            foreach (var line in new[] { "90", "60,0,0", "60,0,2" }) Host.Type(line);
            NodeMenu("Drawing1/Parts/Rotor", "PartMenu", "Prescribed Motion", "Rotation");
            var rotor = Explorer.MovingPartsArray.Cast<classMovingPart>().Single(m => m.ObjectName == "Rotor");
            Assert.Equal(90, rotor.AngleOfRotation);
            // Adding the vector to the origin turns it into a point, so Near can compare it.
            Near(new Point3d(0, 0, 2), Point3d.Origin + rotor.AxisofRotation);
            Near(new Point3d(60, 0, 0), rotor.BasePoint);
            Assert.NotNull(Ui(() => Node("Drawing1/Moving Parts/Rotor")));
        }

        [Fact]
        public void HoveringAPartNodeTurnsItsSolidRedUntilTheMouseLeaves()
        {
            NewProject();
            var box = Box("70,0,0");
            Ui(() => Explorer.AddACMPart("Lamp", box));
            // OnNodeMouseHover is protected, so it is invoked by reflection with the Lamp node as
            // if the mouse rested on it.
            Ui(() => typeof(TreeView).GetMethod("OnNodeMouseHover", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Tree, new object[] { new TreeNodeMouseHoverEventArgs(Node("Drawing1/Parts/Lamp")) }));
            // In AutoCAD's colour index, 1 is red and 256 is ByLayer, so the solid must go red on
            // hover and back to ByLayer when the mouse leaves.
            Assert.Equal(1, Open<Solid3d>(box).ColorIndex);
            Ui(() => typeof(Control).GetMethod("OnMouseLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Tree, new object[] { System.EventArgs.Empty }));
            Assert.Equal(256, Open<Solid3d>(box).ColorIndex);
        }

        [Fact]
        public void SimulationButtonAndToolsMenuOpenTheSimulator()
        {
            // Both entry points must show a DSimulator, and closing it at once is enough for
            // Modal's check that it was shown.
            Modal<DSimulator>(() => Click(Explorer, "SimulationButton"), d => d.Close());
            Modal<DSimulator>(() => Click(Explorer, "MSimulatorTools"), d => d.Close());
        }
    }
}
