/*
 * Runs a dockable explorer for a motion model built on the active drawing. A tree lists the
 * assembly's parts, markers, joints and moving parts, and its menus open dialogs on
 * ACMMainClass.aACMInterface, while the public Add methods grow the model and the tree together.
 * Static fields hold the model, the project document, the solver object and the animation state,
 * so every instance and every command method shares them. The expected order is NewProject_Click,
 * then parts, markers and joints, then StartSimulate to rebuild the model as solver objects, then
 * testanimation to copy per-frame part poses. After that, the frame commands and the timer move
 * each solid from the pose of Shown_Frame to the pose of another frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using System.Timers;
using System.Drawing;
using Color = Autodesk.AutoCAD.Colors.Color;

namespace MotionAddon
{
    public partial class ACMExplorer : UserControl
    {
        /// <summary>
        /// The COM solver object is created once, when the class is first used, and is shared by
        /// every explorer and command. AddCSMAssembly, testsimulation, StartDynamic,
        /// StartKinematic, testanimation and the frame commands all call into this one instance.
        /// </summary>
        public static INMotion2010a.INMotion2010aClass COMCADSM = new INMotion2010a.INMotion2010aClass();
        /// <summary>
        /// Static animation clock. The constructor gives it a one-second interval and a single
        /// Elapsed handler (movepart). The et and dt commands switch it on and off.
        /// </summary>
        public static System.Timers.Timer aTimer = new System.Timers.Timer();
        /// <summary>
        /// One-based index of the frame the next movepart tick shows. After each tick it advances,
        /// and it wraps back to 1 once it passes TotalNoOfFrame.
        /// </summary>
        public static short Current_Frame = 1;
        /// <summary>
        /// Every frame move computes its step relative to this frame's stored pose, so this value
        /// has to match where the solids really are. testanimation resets it to 1, and each
        /// successful move writes the frame it reached.
        /// </summary>
        public static short Shown_Frame = 1; //The frame the solids show (1: where they were when the frames were collected)

        private TreeNode PreviousNode = null; //To store the Previous Node that had been hovered
        private ObjectId PreviousPartID = ObjectId.Null; //To store the Previous Part that had been hovered
        /// <summary>
        /// Null means no part is highlighted. The hover and mouse-leave handlers check it, together
        /// with PreviousNode, before they put a color back.
        /// </summary>
        private Color PreviousPartColor = null; //To store the Previous Part Color
        /// <summary>
        /// AutoCAD color index 1. It is painted on the hovered part's solid while the pointer is
        /// over that part's node.
        /// </summary>
        private Color aHighlightColor = Color.FromColorIndex(ColorMethod.ByAci, 1);

        /// <summary>
        /// Set by NewProject_Click from the drawing name with its .dwg ending removed. It names the
        /// new ACMAssembly and is the text of the tree root.
        /// </summary>
        private string AssemblyDocName; //To store the Name of the Project File
        /// <summary>
        /// Chosen in NewMarker_Click. AddACMMarker attaches new markers to this part and copies its
        /// Name into each marker's PartName.
        /// </summary>
        private ACMPart SelectedACMPart; //To store the Selected ACMPart
        /// <summary>
        /// Chosen in positionAngleMenuItem_Click. It is read by GetMarkerDistance and exposed
        /// through SelectedMarker.
        /// </summary>
        private ACMMarker SelectedACMMarker; //To store the Selected ACMMarker

        /// <summary>
        /// The current model. AddACMAssembly replaces it, and most methods below read it directly,
        /// so AddACMAssembly has to create it before any part, marker, joint or tree rebuild.
        /// </summary>
        public static ACMAssembly aACMAssembly; //To store the ACMAssembly
        /// <summary>
        /// Captured in NewProject_Click. Every lock, transaction and prompt below goes to this
        /// document rather than to whichever drawing is active later; GetPartColor is the one
        /// method that reads the active document instead.
        /// </summary>
        public static Document ProjectDocument; //To store the active Document of the Project File
        /// <summary>
        /// Holds the same ACMPart objects that AddACMPart puts into aACMAssembly.cACMPart, so a
        /// change made through either list reaches the one shared object.
        /// </summary>
        public ArrayList PartsArray; //To store all the parts in the simulation
        /// <summary>
        /// Holds classMovingPart entries added by AddRotation, one per part name. UpdateMotionView
        /// lists them under the Moving Parts node.
        /// </summary>
        public ArrayList MovingPartsArray; //To store all the moving parts in the simulation
        public ArrayList MarkersArray; //To store all the markers in the simulation
        /// <summary>
        /// StartSimulate sets this to false at its start and to true only after every build step
        /// has finished without an exception.
        /// </summary>
        public bool SimulationStatus; //To store the status of the CADSMSimulation (true/false)
        public ACMMarker SelectedMarker { get { return SelectedACMMarker; } } //The Marker that Position/Angle edits
        /// <summary>
        /// Frame count read in testanimation. movepart wraps Current_Frame back to 1 once it passes
        /// this value.
        /// </summary>
        public static short TotalNoOfFrame; //To store the total number of animation frame

        public ACMExplorer()
        {
            // InitializeComponent has to run first, because it creates the tree, the menus and the
            // button that every other member refers to.
            InitializeComponent();
            
            //Initialize Global Variables
            PreviousNode = null;
            PreviousPartID = ObjectId.Null;
            PreviousPartColor = null;
            // The three lists start empty. SelectedACMPart and SelectedACMMarker start as blank
            // objects, so reading them before any menu choice does not hit null.
            PartsArray = new ArrayList();
            MovingPartsArray = new ArrayList();
            MarkersArray = new ArrayList();
            SelectedACMPart = new ACMPart();
            SelectedACMMarker = new ACMMarker();
            SimulationStatus = false;

            // One second between frames while the timer runs.
            aTimer.Interval = 1000;
            aTimer.Elapsed -= new ElapsedEventHandler(movepart); //One handler however many explorers the host makes
            // Removing a handler that was never added does nothing, so the first instance simply
            // subscribes and any later instance replaces the subscription with an equal one.
            aTimer.Elapsed += new ElapsedEventHandler(movepart);
        }

        /// <summary>
        /// Builds the fixed skeleton of the tree. Later lookups such as
        /// Nodes["Assembly"].Nodes["Parts"] go by the Name keys set here, so renaming a key breaks
        /// every menu test and every Add*Node method that uses it.
        /// </summary>
        public void InitialiseTreeNode()
        {
            #region Assembly TreeNode
            // The root shows AssemblyDocName as its text but is keyed "Assembly", which is the key
            // every lookup below uses.
            System.Windows.Forms.TreeNode aAssemblyNode = new System.Windows.Forms.TreeNode(AssemblyDocName);
            System.Windows.Forms.TreeNode aPartsNode = new System.Windows.Forms.TreeNode("Parts");
            System.Windows.Forms.TreeNode aMarkersNode = new System.Windows.Forms.TreeNode("Markers");
            System.Windows.Forms.TreeNode aJointsNode = new System.Windows.Forms.TreeNode("Joints");
            System.Windows.Forms.TreeNode aConstraintsNode = new System.Windows.Forms.TreeNode("Constraints");

            aAssemblyNode.ForeColor = System.Drawing.Color.Gray;
            aAssemblyNode.Name = "Assembly";
            aPartsNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Bold);
            aPartsNode.Name = "Parts";
            aMarkersNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Bold);
            aMarkersNode.Name = "Markers";
            aJointsNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Bold);
            aJointsNode.Name = "Joints";

            ACMTreeView.Nodes.Add(aAssemblyNode);
            ACMTreeView.Nodes["Assembly"].Nodes.Add(aPartsNode);
            ACMTreeView.Nodes["Assembly"].Nodes.Add(aMarkersNode);
            ACMTreeView.Nodes["Assembly"].Nodes.Add(aJointsNode);
            // Moving Parts and Setting get both key and text in one call, so they can be found by
            // name like the nodes above.
            ACMTreeView.Nodes["Assembly"].Nodes.Add("Moving Parts", "Moving Parts");
            ACMTreeView.Nodes["Assembly"].Nodes.Add("Setting", "Setting");
            // Setting has three children. Only the Simulation child gets a context menu (Setting)
            // in ACMTreeView_MouseClick.
            ACMTreeView.Nodes["Assembly"].Nodes["Setting"].Nodes.Add("Simulation", "Simulation");
            ACMTreeView.Nodes["Assembly"].Nodes["Setting"].Nodes.Add("Playback", "Playback");
            ACMTreeView.Nodes["Assembly"].Nodes["Setting"].Nodes.Add("Gravity", "Gravity");
            ACMTreeView.ExpandAll();
            #endregion
        }

        /// <summary>
        /// Clears the tree and rebuilds all of it from aACMAssembly and MovingPartsArray, instead
        /// of patching single nodes. It needs aACMAssembly to be set.
        /// </summary>
        public void UpdateMotionView()
        {
            ACMTreeView.Nodes.Clear();
            InitialiseTreeNode();
            // Assembly markers come first, then each part with its own markers. A part's node must
            // exist before AddMarkerNode can find it by name, which is why parts and their markers
            // are added in the same loop.
            foreach (ACMMarker aACMMarker in aACMAssembly.cACMMarker)
            {
                AddAssemblyMarkerNode(aACMMarker.Name);
            }
            foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
            {
                AddPartNode(aACMPart.Name);
                foreach (ACMMarker aACMMarker in aACMPart.cACMMarker)
                {
                    AddMarkerNode(aACMPart.Name, aACMMarker.Name);
                }
            }
            // Joints come last. Their marker names appear as plain child nodes and are not linked
            // to the marker nodes elsewhere in the tree.
            foreach (ACMJoint aACMJoint in aACMAssembly.cACMJoint)
            {
                AddJointNode(aACMJoint.Name, aACMJoint.MarkerI, aACMJoint.MarkerJ);
            }
            // Moving-part nodes are added without a key, so unlike the other nodes they cannot be
            // looked up by name.
            foreach (classMovingPart aMovingPart in MovingPartsArray)
            {
                ACMTreeView.Nodes["Assembly"].Nodes["Moving Parts"].Nodes.Add(new TreeNode(aMovingPart.ObjectName));
            }
        }

        /// <summary>
        /// Handles right-clicks. It chooses the context menu from where the selected node sits in
        /// the tree.
        /// </summary>
        private void ACMTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            // Any exception, for example when no node is selected, is swallowed, and no further
            // menu appears.
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Point ClickPoint = new Point(e.X, e.Y);
                    //The code below is to allow Right-Clicking Treeview to select Treenode
                    TreeNode CurrentNode = ACMTreeView.GetNodeAt(ClickPoint);
                    // Clicking empty space keeps the earlier selection, so the menu tests below
                    // still run against that older node.
                    if (CurrentNode != null)
                    {
                        ACMTreeView.SelectedNode = CurrentNode;    //Highlights the Selected Tree Node
                    }
                    // The tests are separate ifs, not else-ifs. For the root, Parent is null, so
                    // the .Parent.Name test below throws and the catch ends the handler after
                    // AssemblyMenu has been shown.
                    if (ACMTreeView.SelectedNode == ACMTreeView.Nodes["Assembly"])
                    {
                        AssemblyMenu.Show(ACMTreeView, ClickPoint);
                    }
                    // Direct children of Parts are part nodes.
                    if (ACMTreeView.SelectedNode.Parent == ACMTreeView.Nodes["Assembly"].Nodes["Parts"])
                    {
                        PartMenu.Show(ACMTreeView, ClickPoint);
                    }
                    // Matches any node whose parent is named Markers. That covers assembly
                    // markers, a part's markers and a joint's two marker names, and all of them
                    // get MarkerMenu.
                    if (ACMTreeView.SelectedNode.Parent.Name == "Markers")
                    {
                        MarkerMenu.Show(ACMTreeView, ClickPoint);
                    }
                    if (ACMTreeView.SelectedNode == ACMTreeView.Nodes["Assembly"].Nodes["Setting"].Nodes["Simulation"])
                    {
                        Setting.Show(ACMTreeView, ClickPoint);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Highlights the solid of the part under the pointer and restores the one highlighted
        /// before. The state lives in PreviousNode, PreviousPartID and PreviousPartColor.
        /// </summary>
        private void ACMTreeView_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            if (e.Node.Parent == ACMTreeView.Nodes["Assembly"].Nodes["Parts"])
            {
                if (PreviousNode == null)  //To test if this is the first Node hovered
                {
                    PreviousNode = e.Node;
                    e.Node.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Bold);
                    // SearchIncACMPart returns a blank ACMPart when no name matches, so this
                    // lookup never yields null.
                    ACMPart aACMPart = SearchIncACMPart(e.Node.Text);
                    PreviousPartID = aACMPart.ObjectID;
                    // The original color is read before repainting, so that it can be put back
                    // later.
                    PreviousPartColor = GetPartColor(aACMPart.ObjectID);

                    // The handler runs from the palette, outside any command, so the document is
                    // locked before HighlightObject writes to the database.
                    using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                    {
                        HighlightObject(aACMPart.ObjectID, aHighlightColor);
                    }
                }
                // Covers moving from one part node to another. After the first branch above,
                // PreviousNode equals e.Node, so this branch runs only on later hovers over a
                // different part.
                if (e.Node != PreviousNode && PreviousNode != null && PreviousPartColor != null)
                {
                    PreviousNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Regular);
                    e.Node.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Bold);
                    ACMPart aACMPart = SearchIncACMPart(e.Node.Text);

                    using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                    {
                        // Order matters here. The old part gets its saved color back before the
                        // new part's color is saved and then overwritten with the highlight.
                        HighlightObject(PreviousPartID, PreviousPartColor);
                        PreviousPartColor = GetPartColor(aACMPart.ObjectID);
                        HighlightObject(aACMPart.ObjectID, aHighlightColor);
                    }
                    PreviousNode = e.Node;
                    PreviousPartID = aACMPart.ObjectID;
                }
            }
            else
            {
                // Hovering any node that is not a part clears the highlight. PreviousPartID keeps
                // its old value, but it is ignored until PreviousNode is set again.
                if (PreviousNode != null)
                {
                    DocumentLock aDocumentLock = ProjectDocument.LockDocument();
                    HighlightObject(PreviousPartID, PreviousPartColor); 
                    aDocumentLock.Dispose();
                    PreviousNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Regular);
                    PreviousNode = null;
                    PreviousPartColor = null;
                }
            }
        }

        /// <summary>
        /// Does the same restore as the non-part branch above, for when the pointer leaves the tree
        /// altogether.
        /// </summary>
        private void ACMTreeView_MouseLeave(object sender, EventArgs e)
        {
            if (PreviousNode != null)
            {
                DocumentLock aDocumentLock = ProjectDocument.LockDocument();
                HighlightObject(PreviousPartID, PreviousPartColor); 
                aDocumentLock.Dispose();
                PreviousNode.NodeFont = new System.Drawing.Font(ACMTreeView.Font, System.Drawing.FontStyle.Regular);
                PreviousNode = null;
                PreviousPartColor = null;
            }
        }

        /// <summary>
        /// Hooked to the Setting context menu's own MouseClick, so a left click anywhere on that
        /// menu opens the simulation settings dialog.
        /// </summary>
        private void Setting_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ACMMainClass.aACMInterface.CreateSimulationSettingDialog();
            }
        }

        private void NewProject_Click(object sender, EventArgs e) //Purpose: To add a Project
        {
            // The document active at this moment becomes the project for every later lock,
            // transaction and prompt.
            ProjectDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            string ProjectDocumentName = ProjectDocument.Name;
            int iPDN = ProjectDocumentName.Length;
            if (ProjectDocumentName[iPDN - 4] == '.' && ProjectDocumentName[iPDN - 3] == 'd' && ProjectDocumentName[iPDN - 2] == 'w' && ProjectDocumentName[iPDN - 1] == 'g') //if ProjectDocumentName[] is "_.dwg"
            {
                // For example, "Drawing1.dwg" has length 12, indices 8 to 11 hold ".dwg", and
                // Remove(8, 4) leaves "Drawing1". The test is case-sensitive, so a name ending in
                // ".DWG" leaves AssemblyDocName as it was, and a name shorter than four characters
                // throws.
                AssemblyDocName = ProjectDocumentName.Remove(iPDN - 4, 4);
            }
            // Builds the new model and the tree using the name just derived.
            AddACMAssembly();
        }

        /// <summary>
        /// Shared by the Tools &gt; Simulator menu item and the Simulation button.
        /// </summary>
        private void Simulator_Click(object sender, EventArgs e)
        {
            ACMMainClass.aACMInterface.CreateSimulatorDialog();
        }

        private void NewPart_Click(object sender, EventArgs e) //Purpose: To add a Part
        {
            ACMMainClass.aACMInterface.CreateAddPartDialog();
        }

        private void ASMmarkerMenuItem_Click(object sender, EventArgs e) //To create a New Assembly Marker
        {
            ACMMainClass.aACMInterface.CreateAddASMMarkerDialog();
        }

        private void NewMarker_Click(object sender, EventArgs e) //To create a New Marker
        {
            //Search for the Parent of the Node
            if (ACMTreeView.SelectedNode.Parent == ACMTreeView.Nodes["Assembly"].Nodes["Parts"])
            {
                //Search for Part and get the Part's ObjectID
                ACMPart aACMPart = SearchIncACMPart(ACMTreeView.SelectedNode.Text);
                // The part stored here is the one AddACMMarker attaches new markers to, so it has
                // to be set before that method is called.
                if (aACMPart != null)
                {
                    SelectedACMPart = aACMPart;
                    ACMMainClass.aACMInterface.CreateAddMarkerDialog();
                }
            }
        }

        /// <summary>
        /// Opens the revolute-joint dialog. MJointInsert's own Click opens the general joint
        /// dialog, so the parent Joint item and its RevoluteZ child open different dialogs.
        /// </summary>
        private void revoluteJointToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ACMMainClass.aACMInterface.CreateInsertNewRevoluteJointDialog();
        }

        private void sketchToolStripMenuItem_Click(object sender, EventArgs e) //To create sketching mode
        {
            if (ACMTreeView.SelectedNode.Parent == ACMTreeView.Nodes["Assembly"].Nodes["Parts"])
            {
                ACMPart aACMPart = SearchIncACMPart(ACMTreeView.SelectedNode.Text);
                // Sketch mode starts only for a part that has no drawing object yet, that is,
                // whose ObjectID is still ObjectId.Null. The part is handed over through
                // ACMMainClass.SelectedPart.
                if (aACMPart.ObjectID == ObjectId.Null)
                {
                    ACMMainClass.SketchMode = true;
                    ACMMainClass.SelectedPart = aACMPart;
                }
            }
        }

        private void rotationToolStripMenuItem_Click(object sender, EventArgs e) //To give the Part a prescribed Rotation
        {
            PromptIntegerResult PIR = ProjectDocument.Editor.GetInteger("\nAngle of rotation (steps of 0.0175 rad): ");
            // A cancelled integer prompt skips the whole rotation. Otherwise the integer is passed
            // to AddRotation unchanged.
            if (PIR.Status == PromptStatus.OK)
            {
                ProjectDocument.Editor.WriteMessage("\nBase point of the axis:");
                // selectpoint returns the origin when the pick is cancelled, so a cancelled pick
                // still produces an axis.
                Point3d BasePoint = selectpoint();
                ProjectDocument.Editor.WriteMessage("\nSecond point of the axis:");
                Point3d AxisPoint = selectpoint();
                // The axis is the difference of the two picks: a base of (0,0,0) and a second
                // point of (0,0,5) give (0,0,5). AddRotation applies it to the part node that was
                // selected when the menu opened.
                AddRotation(PIR.Value, AxisPoint - BasePoint, BasePoint);
            }
        }

        private void jointToolStripMenuItem_Click(object sender, EventArgs e) //To create a joint
        {
            ACMMainClass.aACMInterface.CreateAddJointDialog();
        }

        private void positionAngleMenuItem_Click(object sender, EventArgs e) //To Edit the Position and Angle of Marker
        {
            try
            {
                // Looks only among part markers. When no name matches, it returns a blank
                // ACMMarker, which is still stored and passed on to the dialog.
                ACMMarker aACMMarker = SearchIncACMMarker(ACMTreeView.SelectedNode.Text);
                if (aACMMarker != null)
                {
                    SelectedACMMarker = aACMMarker;
                    ACMMainClass.aACMInterface.CreateEditMarkerDialog();
                }
            }
            catch
            {
            }
        }

        public bool InPartsArraybyID(ObjectId ID) //To test if aPart already in ArrayPart
        {
            // Linear scan that returns on the first match. ObjectIds compare by value.
            foreach (ACMPart aACMPart in PartsArray)
            {
                if ((ID == aACMPart.ObjectID)) return true;
            }
            return false;
        }

        public bool InPartsArraybyName(string PartName) //To test if aPart already in ArrayPart
        {
            foreach (ACMPart aACMPart in PartsArray)
            {
                if ((PartName == aACMPart.Name)) return true;
            }
            return false;
        }

        /// <summary>
        /// Scans every part and keeps the last match, so with duplicate names the later part wins.
        /// No match returns a new, empty ACMPart, never null.
        /// </summary>
        private ACMPart SearchIncACMPart(string PartName) //Search in SubNode
        {
            ACMPart TempIncACMPart = new ACMPart();
            foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
            {
                if (aACMPart.Name == PartName)
                {
                    TempIncACMPart = aACMPart;
                }
            }
            return TempIncACMPart;
        }

        /// <summary>
        /// Searches part markers only, not aACMAssembly.cACMMarker. The last match wins, and no
        /// match returns a new ACMMarker.
        /// </summary>
        private ACMMarker SearchIncACMMarker(string MarkerName)
        {
            ACMMarker tempIncACMMarker = new ACMMarker();
            foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
            {
                foreach (ACMMarker aACMMarker in aACMPart.cACMMarker)
                {
                    if (aACMMarker.Name == MarkerName)
                    {
                        tempIncACMMarker = aACMMarker;
                    }
                }
            }
            return tempIncACMMarker;
        }

        private bool InMovingPartArraybyName(string MovingPartName) //To test if aPart already in ArrayPart
        {
            // Name test that AddRotation uses to decide between adding a moving part and editing
            // an existing one.
            foreach (classMovingPart aMovingPart in MovingPartsArray)
            {
                if ((MovingPartName == aMovingPart.ObjectName)) return true;
            }
            return false;
        }

        private bool InMovingPartArraybyID(ObjectId ID) //To test if aPart already in ArrayPart
        {
            foreach (classMovingPart aMovingPart in MovingPartsArray)
            {
                if ((ID == aMovingPart.ObjectID)) return true;
            }
            return false;
        }

        /// <summary>
        /// The last match wins. No match returns a new classMovingPart that is not in the list.
        /// </summary>
        private classMovingPart SearchMovingPartInArray(string MovingPartName) //To search for a moving part in the array
        {
            classMovingPart TempMPart = new classMovingPart();
            foreach (classMovingPart aMovingPart in MovingPartsArray)
            {
                if ((aMovingPart.ObjectName == MovingPartName))
                {
                    TempMPart = aMovingPart;
                }
            }
            return TempMPart;
        }

        /// <summary>
        /// Paints a part's solid. It is used both to highlight a part and to put back a saved
        /// color.
        /// </summary>
        public void HighlightObject(ObjectId ID, Color HighlightColor)
        {
            // Without a project document, nothing happens.
            if (ProjectDocument != null)
            {
                Database ProjectDatabase = ProjectDocument.Database;
                using (Transaction aTransaction = ProjectDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        BlockTable aBlockTable = aTransaction.GetObject(ProjectDatabase.BlockTableId, OpenMode.ForRead) as BlockTable; //get blocktable
                        BlockTableRecord aBlockTableRecord = aTransaction.GetObject(ProjectDatabase.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord; //get blocktable record (i.e. modelspace)
                        // The cast gives null for objects that are not entities. The Dispose call
                        // below then throws, and the catch ends the method quietly.
                        Entity aEntity = aTransaction.GetObject(ID, OpenMode.ForWrite) as Entity;

                        if (aEntity != null)
                        {
                            if (aEntity.GetType() == typeof(BlockReference))
                            {
                                BlockReference aBlockRef = aEntity as BlockReference;
                            }
                            // Only 3D solids change color. For any other entity the transaction
                            // ends without a commit, so nothing is written.
                            if (aEntity.GetType() == typeof(Solid3d))
                            {
                                aEntity.Color = HighlightColor;
                                // This is the only commit. Disposing the transaction without it
                                // rolls everything back.
                                aTransaction.Commit();
                            }
                        }
                        aEntity.Dispose();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns the solid's color, or a default-constructed Color when the object is not a
        /// Solid3d or cannot be read.
        /// </summary>
        private Color GetPartColor(ObjectId ID)
        {
            Color aColor = new Color();

            // This local shadows the static ProjectDocument and reads from the active document,
            // which can differ from the project drawing.
            Document ProjectDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database ProjectDatabase = ProjectDocument.Database;
            // The transaction only reads and is never committed.
            using (Transaction aTransaction = ProjectDatabase.TransactionManager.StartTransaction())
            {

                try
                {
                    BlockTable blockTable = aTransaction.GetObject(ProjectDatabase.BlockTableId, OpenMode.ForRead) as BlockTable; //get block table
                    BlockTableRecord blockTableRecord = aTransaction.GetObject(ProjectDatabase.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord; //get block table record (i.e. modelspace)

                    Solid3d s3d = aTransaction.GetObject(ID, OpenMode.ForRead) as Solid3d;
                    if (s3d != null)
                    {
                        aColor = s3d.Color;
                    }
                    // For a non-solid, s3d is null, so this throws and the catch keeps the default
                    // color.
                    s3d.Dispose();

                }
                catch { }
            }
            return aColor;
        }

        /// <summary>
        /// Stores ID on the part and writes the part back at its own index.
        /// </summary>
        public void AddPartObjectID(ACMPart NewPart, ObjectId ID)
        {
            try
            {
                // IndexOf gives -1 when NewPart is not in PartsArray. The indexed assignment then
                // throws and the exception is swallowed, but NewPart.ObjectID has already been set
                // by then.
                int iIndex = PartsArray.IndexOf(NewPart);
                NewPart.ObjectID = ID;
                PartsArray[iIndex] = NewPart;
            }
            catch { }
        }

        /// <summary>
        /// Adds a moving part for the selected tree node, or updates the entry that has the same
        /// name.
        /// </summary>
        public void AddRotation(int AngleOfRotation, Vector3d AxisOfRotation, Point3d BasePoint)
        {
            try
            {
                if (!InMovingPartArraybyName(ACMTreeView.SelectedNode.Text))
                {
                    // A new entry copies the part's Name and ObjectID. The tree is then rebuilt so
                    // that the name appears under Moving Parts.
                    ACMPart TempIncACMPart = SearchIncACMPart(ACMTreeView.SelectedNode.Text);
                    MovingPartsArray.Add(new classMovingPart(TempIncACMPart.Name, TempIncACMPart.ObjectID, AngleOfRotation, AxisOfRotation, BasePoint));
                    UpdateMotionView();
                }
                else
                {
                    if (InMovingPartArraybyName(ACMTreeView.SelectedNode.Text)) //Edit moving part
                    {
                        // Removing the entry and inserting it again at the saved index keeps its
                        // place in the list. The tree is not rebuilt here, because the name does
                        // not change.
                        classMovingPart TempMPart = SearchMovingPartInArray(ACMTreeView.SelectedNode.Text);
                        int iIndex = MovingPartsArray.IndexOf(TempMPart);
                        MovingPartsArray.Remove(TempMPart);
                        TempMPart.AngleOfRotation = AngleOfRotation;
                        TempMPart.AxisofRotation = AxisOfRotation;
                        TempMPart.BasePoint = BasePoint;
                        MovingPartsArray.Insert(iIndex, TempMPart);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Prompts with an empty message, so callers write their own prompt first. Cancel, escape
        /// or an error all give Point3d.Origin.
        /// </summary>
        public Point3d selectpoint()
        {
            Editor ProjectEditor = ProjectDocument.Editor;
            Point3d Point0 = new Point3d();
            try
            {
                PromptPointOptions PPO = new PromptPointOptions("");
                PromptPointResult PPR = ProjectEditor.GetPoint(PPO);
                if (PPR.Status != PromptStatus.OK)
                {
                    Point0 = Point3d.Origin;
                }
                else
                {
                    Point0 = PPR.Value;
                }
            }
            catch { }
            return Point0;
        }

        /// <summary>
        /// Lets the user pick objects and returns the ID of the last picked part-like entity: a
        /// Solid3d, or a block reference not named Marker. If there is none, the result is the null
        /// ObjectId.
        /// </summary>
        public ObjectId selectobjects()
        {
            ObjectId SelectedPart = new ObjectId();
            // The transaction only reads and ends without a commit.
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tx = ProjectDocument.TransactionManager.StartTransaction())
            {
                PromptSelectionResult PSR = ProjectDocument.Editor.GetSelection();
                if (PSR.Status == PromptStatus.OK)
                {
                    SelectionSet SS = PSR.Value;
                    foreach (SelectedObject SO in SS)
                    {
                        if (SO != null)
                        {
                            Entity Res_Entity = tx.GetObject(SO.ObjectId, OpenMode.ForRead) as Entity;
                            if (Res_Entity.GetType() == typeof(BlockReference))
                            {
                                BlockReference BlkRef = Res_Entity as BlockReference;
                                // Block references named "Marker" are markers, not parts, so they
                                // are skipped.
                                if (BlkRef.Name != "Marker")
                                {
                                    SelectedPart = BlkRef.ObjectId;
                                }
                            }
                            if (Res_Entity.GetType() == typeof(Solid3d))
                            {
                                Solid3d s3d = Res_Entity as Solid3d;
                                SelectedPart = s3d.ObjectId;
                            }
                        }
                    }
                }
            }
            return SelectedPart;
        }

        /// <summary>
        /// Asks for an insertion point, then creates the marker block there through
        /// ManipulateObject while the document is locked. A failure returns the null ObjectId.
        /// </summary>
        public ObjectId AddBlockMarker()
        {
            ObjectId MarkerID = new ObjectId();
            try
            {
                Point3d MarkerInsertPoint = selectpoint();
                DocumentLock aDocumentLock = ProjectDocument.LockDocument();
                MarkerID = ManipulateObject.CreateMarker(MarkerInsertPoint);
                aDocumentLock.Dispose();
            }
            catch { }
            return MarkerID;
        }

        /// <summary>
        /// Finds a part's reference point: a solid's mass centroid, or the insertion point of a
        /// block reference not named Marker. Anything else, or a read failure, gives the origin.
        /// </summary>
        public Point3d GetPartCentroid(ObjectId aObjectId)
        {
            Point3d BlkMarkerPoint = Point3d.Origin;
            Database ProjectDatabase = ProjectDocument.Database;
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tx = ProjectDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    Entity Res_Entity = tx.GetObject(aObjectId, OpenMode.ForRead) as Entity;
                    if (Res_Entity.GetType() == typeof(Solid3d))
                    {
                        Solid3d s3d = Res_Entity as Solid3d;
                        BlkMarkerPoint = s3d.MassProperties.Centroid;
                    }

                    if (Res_Entity.GetType() == typeof(BlockReference))
                    {
                        BlockReference BlkRef = Res_Entity as BlockReference;
                        if (BlkRef.Name != "Marker") BlkMarkerPoint = BlkRef.Position;
                    }
                }
                catch { }
            }

            return BlkMarkerPoint;
        }

        /// <summary>
        /// Returns a marker block's position. Any other object, or a read failure, gives the
        /// origin.
        /// </summary>
        public Point3d GetMarkerCentroid(ObjectId aObjectId)
        {
            Point3d BlkMarkerPoint = Point3d.Origin;
            Database ProjectDatabase = ProjectDocument.Database;
            using (Transaction tx = ProjectDatabase.TransactionManager.StartTransaction())
            {

                try
                {
                    Entity Res_Entity = tx.GetObject(aObjectId, OpenMode.ForRead) as Entity;

                    if (Res_Entity.GetType() == typeof(BlockReference))
                    {
                        BlockReference BlkRef = Res_Entity as BlockReference;
                        if (BlkRef.Name == "Marker") BlkMarkerPoint = BlkRef.Position;
                    }

                }
                catch { }
            }
            return BlkMarkerPoint;
        }

        public Point3d GetMarkerDistance()
        {
            ACMPart PassingIncPart = SearchIncACMPart(SelectedACMMarker.PartName);
            Point3d aPoint = Point3d.Origin;
            Point3d PassingIncPartCP = GetPartCentroid(PassingIncPart.ObjectID);
            Point3d PassingACMMarkerCP = GetMarkerCentroid(SelectedACMMarker.ObjectID);
            // Gives the offset of SelectedACMMarker from its part's reference point. For example,
            // a marker at (12,5,0) on a part whose centroid is (10,2,0) gives (2,3,0).
            aPoint = new Point3d(PassingACMMarkerCP.X - PassingIncPartCP.X, PassingACMMarkerCP.Y - PassingIncPartCP.Y, PassingACMMarkerCP.Z - PassingIncPartCP.Z);
            return aPoint;
        }

        public bool CheckMarkerExistance(string MarkerName)
        {
            return true;
        }

        /// <summary>
        /// Each Add*Node method keys its new nodes by their text, so later lookups by name find
        /// them. With duplicate names, Nodes[name] finds the first node.
        /// </summary>
        public void AddAssemblyMarkerNode(string MarkerName)
        {
            ACMTreeView.Nodes["Assembly"].Nodes["Markers"].Nodes.Add(MarkerName, MarkerName);
            ACMTreeView.Nodes["Assembly"].Nodes["Markers"].ExpandAll();
        }

        public void AddPartNode(string PartName)
        {
            ACMTreeView.Nodes["Assembly"].Nodes["Parts"].Nodes.Add(PartName, PartName);
            ACMTreeView.Nodes["Assembly"].Nodes["Parts"].Expand();
            // Each part node gets its own Markers child, which AddMarkerNode fills.
            ACMTreeView.Nodes["Assembly"].Nodes["Parts"].Nodes[PartName].Nodes.Add("Markers", "Markers");
        }

        public void AddMarkerNode(string PartName, string MarkerName)
        {
            // Throws if the part node does not exist yet, so callers add the part node first.
            ACMTreeView.Nodes["Assembly"].Nodes["Parts"].Nodes[PartName].Nodes["Markers"].Nodes.Add(MarkerName, MarkerName);
            ACMTreeView.Nodes["Assembly"].Nodes["Parts"].Nodes[PartName].Nodes["Markers"].Expand();
        }

        public void AddJointNode(string JointName, string MarkerI, string MarkerJ)
        {
            ACMTreeView.Nodes["Assembly"].Nodes["Joints"].Nodes.Add(JointName, JointName); //Parent is Joints
            ACMTreeView.Nodes["Assembly"].Nodes["Joints"].Expand();
            ACMTreeView.Nodes["Assembly"].Nodes["Joints"].Nodes[JointName].Nodes.Add("Markers", "Markers");
            ACMTreeView.Nodes["Assembly"].Nodes["Joints"].Nodes[JointName].Nodes["Markers"].Nodes.Add(MarkerI, MarkerI);
            ACMTreeView.Nodes["Assembly"].Nodes["Joints"].Nodes[JointName].Nodes["Markers"].Nodes.Add(MarkerJ, MarkerJ);
        }

        /// <summary>
        /// Resolves a marker by name, searching assembly markers first and then part markers. The
        /// first match wins, and no match returns null, unlike SearchIncACMMarker.
        /// </summary>
        public ACMMarker Get_ACMMarker(string aName)
        {
            ACMMarker aACMMarker;
            foreach (Object objMarker in aACMAssembly.cACMMarker)
            {
                aACMMarker = (ACMMarker)objMarker;
                if (aACMMarker.Name == aName)
                {
                    return aACMMarker;
                }
            }
            foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
            {
                foreach (Object objMarker in aACMPart.cACMMarker)
                {
                    aACMMarker = (ACMMarker)objMarker;
                    if (aACMMarker.Name == aName)
                    {
                        return aACMMarker;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts a fresh model named after the project drawing and resets the part lists and the
        /// tree.
        /// </summary>
        public void AddACMAssembly()
        {
            try
            {
                aACMAssembly = new ACMAssembly();
                aACMAssembly.Name = AssemblyDocName;
                PartsArray.Clear();
                MovingPartsArray.Clear();

                // Creates an ACMMainClass.ACMEvent for the project database. The object is not
                // stored here.
                ACMMainClass.ACMEvent aACMEvent = new ACMMainClass.ACMEvent(ProjectDocument.Database);
                ACMTreeView.Nodes.Clear();
                InitialiseTreeNode();
            }
            catch
            {
            }
        }

        /// <summary>
        /// There is no try block, so if aACMAssembly is unset the exception reaches the caller.
        /// </summary>
        public void AddAssemblyACMMarker(string MarkerName, ObjectId MarkerObjectId)
        {
            ACMMarker aACMMarker = new ACMMarker();
            aACMMarker.Name = MarkerName;
            aACMMarker.ObjectID = MarkerObjectId;
            aACMAssembly.cACMMarker.Add(aACMMarker);
            AddAssemblyMarkerNode(MarkerName);
        }

        /// <summary>
        /// The part goes into both aACMAssembly.cACMPart and PartsArray, and then gets its tree
        /// node.
        /// </summary>
        public void AddACMPart(string PartName, ObjectId PartObjectId)
        {
            try
            {
                ACMPart aACMPart = new ACMPart();
                aACMPart.Name = PartName;
                aACMPart.ObjectID = PartObjectId;
                aACMAssembly.cACMPart.Add(aACMPart);
                PartsArray.Add(aACMPart);
                AddPartNode(PartName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Attaches the marker to SelectedACMPart and records that part's name, which AddCSMMarker
        /// later uses to find the part.
        /// </summary>
        public void AddACMMarker(string MarkerName, ObjectId MarkerObjectId)
        {
            try
            {
                ACMMarker aACMMarker = new ACMMarker();
                aACMMarker.Name = MarkerName;
                aACMMarker.PartName = SelectedACMPart.Name;
                aACMMarker.ObjectID = MarkerObjectId;
                SelectedACMPart.cACMMarker.Add(aACMMarker);
                AddMarkerNode(SelectedACMPart.Name, MarkerName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// JointType is stored as text. StartSimulate acts only on "Fixed" and "RevoluteZ".
        /// </summary>
        public void AddACMJoint(string JointName, string MarkerI, string MarkerJ, string JointType)
        {
            try
            {
                ACMJoint aACMJoint = new ACMJoint();
                aACMJoint.Name = JointName;
                aACMJoint.MarkerI = MarkerI;
                aACMJoint.MarkerJ = MarkerJ;
                aACMJoint.JointType = JointType;
                aACMAssembly.cACMJoint.Add(aACMJoint);
                AddJointNode(aACMJoint.Name, aACMJoint.MarkerI, aACMJoint.MarkerJ);
            }
            catch
            {
            }
        }

        public void AddACMMotion()
        { }

        /// <summary>
        /// Replaces any stored settings. AddCSMSimulationParameters later copies them into the
        /// solver.
        /// </summary>
        public void AddACMSimulation(double Tstart, double Tend, double Hout, double Hmin, double Hmax, double ErrorTolerance)
        {
            try
            {
                ACMSimulation aACMSimulation = new ACMSimulation();
                aACMSimulation.Tstart = Tstart;
                aACMSimulation.Tend = Tend;
                aACMSimulation.Hout = Hout;
                aACMSimulation.Hmin = Hmin;
                aACMSimulation.Hmax = Hmax;
                aACMSimulation.ErrorTolerance = ErrorTolerance;
                aACMAssembly.aACMSimulation = aACMSimulation;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates the solver assembly and its ground marker. Every other AddCSM method hangs its
        /// objects off aACMAssembly.aCSMAssembly, so this has to run first.
        /// </summary>
        public void AddCSMAssembly()
        {
            try
            {
                aACMAssembly.aCSMAssembly = COMCADSM.AddAssembly() as INMotion2010a.CSMAssembly;
                aACMAssembly.aCSMAssembly.Name = aACMAssembly.Name;
                // Every assembly gets the same fixed gravity vector, (10, 0, 0).
                double[] Gravity = new double[3] { 10, 0, 0 };
                aACMAssembly.aCSMAssembly.Gravity = Gravity;
                ACMMarker aACMMarker = new ACMMarker();
                aACMMarker.aCSMMarker = aACMAssembly.aCSMAssembly.AddMarker();
                aACMMarker.Name = "AssemblyMarker";
                aACMMarker.aCSMMarker.Name = "AssemblyMarker";
                // Identity 4×4 pose written row by row, with the translation in elements 3, 7 and
                // 11. The ground marker sits at the origin with no rotation.
                double[] aDouble = new double[16] { 1, 0, 0, 0,
                                                    0, 1, 0, 0,
                                                    0, 0, 1, 0,
                                                    0, 0, 0, 1 };
                aACMMarker.aCSMMarker.MFf = aDouble;
                // Kept apart from cACMMarker, so Get_ACMMarker does not find this marker by name.
                aACMAssembly.aASMCSMMarker = aACMMarker;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Places an assembly marker at its block's position with no rotation.
        /// </summary>
        public void AddCSMAssemblyMarker(ACMMarker aACMMarker)
        {
            try
            {
                aACMMarker.aCSMMarker = aACMAssembly.aCSMAssembly.AddMarker();
                aACMMarker.aCSMMarker.Name = aACMMarker.Name;
                Point3d MarkerCentroid = GetMarkerCentroid(aACMMarker.ObjectID);
                // For example, a marker block at (4,2,0) gives {1,0,0,4, 0,1,0,2, 0,0,1,0,
                // 0,0,0,1}.
                double[] aDouble = new double[16] { 1, 0, 0, MarkerCentroid.X,
                                                        0, 1, 0, MarkerCentroid.Y,
                                                        0, 0, 1, MarkerCentroid.Z,
                                                        0, 0, 0, 1 };
                aACMMarker.aCSMMarker.MFf = aDouble;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates a solver part placed at the part's reference point from GetPartCentroid, with no
        /// rotation, starting at rest.
        /// </summary>
        public void AddCSMPart(ACMPart aACMPart)
        {
            try
            {
                aACMPart.aCSMPart = aACMAssembly.aCSMAssembly.AddPart();
                aACMPart.aCSMPart.Name = aACMPart.Name;
                Point3d PartCentroid = GetPartCentroid(aACMPart.ObjectID);
                double[] aDouble = new double[16] { 1, 0, 0, PartCentroid.X,
                                                        0, 1, 0, PartCentroid.Y,
                                                        0, 0, 1, PartCentroid.Z,
                                                        0, 0, 0, 1 };
                aACMPart.aCSMPart.MFf = aDouble;
                double[] vOfO = new double[3] { 0, 0, 0 };
                aACMPart.aCSMPart.vOfO = vOfO;
                double[] OmeOfO = new double[3] { 0, 0, 0 };
                aACMPart.aCSMPart.OmeOfO = OmeOfO;
                // Mass and inertia are the same fixed values for every part. They are not taken
                // from the solid.
                aACMPart.aCSMMassMarker = aACMPart.aCSMPart.AddMassMarker();
                double mass = 5;
                aACMPart.aCSMMassMarker.Mass = mass;
                // The order follows the property name: Ixx, Iyy, Izz, Ixy, Ixz, Iyz.
                double[] InertiaMatrixComponent = new double[6] { 1, 1, 1, 0, 0, 0 };
                aACMPart.aCSMMassMarker.IxxIyyIzzIxyIxzIyzCM = InertiaMatrixComponent;
            }
            catch
            {
            }
        }

        public void AddCSMMarker(ACMMarker aACMMarker) //Adding Part's Marker
        {
            try
            {
                // The part needs its aCSMPart from AddCSMPart already. StartSimulate calls
                // AddCSMPart first for that reason.
                ACMPart aPassingIncPart = SearchIncACMPart(aACMMarker.PartName);
                aACMMarker.aCSMMarker = aPassingIncPart.aCSMPart.AddMarker();
                aACMMarker.aCSMMarker.Name = aACMMarker.Name;
                Point3d PassingACMMarkerCP = GetMarkerCentroid(aACMMarker.ObjectID);
                Point3d PassingIncPartCP = GetPartCentroid(aPassingIncPart.ObjectID);
                // Part markers are placed relative to their part. A marker at (12,5,0) on a part
                // with reference point (10,2,0) gets the translation (2,3,0).
                Point3d MarkerCentroid = new Point3d(PassingACMMarkerCP.X - PassingIncPartCP.X, PassingACMMarkerCP.Y - PassingIncPartCP.Y, PassingACMMarkerCP.Z - PassingIncPartCP.Z);
                double[] aDouble = new double[16] { 1, 0, 0, MarkerCentroid.X,
                                                    0, 1, 0, MarkerCentroid.Y,
                                                    0, 0, 1, MarkerCentroid.Z,
                                                    0, 0, 0, 1 };
                aACMMarker.aCSMMarker.MFf = aDouble;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds an ACMJoint and its solver revolute joint in one step. Both markers need their
        /// aCSMMarker already, and JointType is left unset.
        /// </summary>
        public void AddCSMRevoluteJoint(string JointName, ACMMarker markerI, ACMMarker markerJ)
        {
            try
            {
                ACMJoint aACMJoint = new ACMJoint();
                aACMJoint.Name = JointName;
                aACMJoint.MarkerI = markerI.Name;
                aACMJoint.MarkerJ = markerJ.Name;
                aACMJoint.aCSMRevoluteJoint = aACMAssembly.aCSMAssembly.AddRevoluteJoint();
                // The solver joint refers to markers by their solver full names.
                aACMJoint.aCSMRevoluteJoint.MarkerI = markerI.aCSMMarker.FullName();
                aACMJoint.aCSMRevoluteJoint.MarkerJ = markerJ.aCSMMarker.FullName();
                aACMAssembly.cACMJoint.Add(aACMJoint);
                AddJointNode(aACMJoint.Name, aACMJoint.MarkerI, aACMJoint.MarkerJ);
            }
            catch
            {
            }
        }

        /// <summary>
        /// There is no try block, so a failure here reaches the caller's catch, which in
        /// StartSimulate ends the whole build.
        /// </summary>
        public void AddCSMRotationalMotion(ACMJoint aACMJoint, string aFormula)
        {
            ACMMotion aACMMotion = new ACMMotion();
            aACMMotion.aCSMRotationalMotion = aACMJoint.aCSMRevoluteJoint.AddRotation();
            // The motion is passed to the solver as a formula string.
            aACMMotion.aCSMRotationalMotion.Rotation = aFormula;
            aACMAssembly.cACMMotion.Add(aACMMotion);
        }

        public void AddCSMSimulationParameters()
        {
            try
            {
                // These defaults apply only when no settings were stored: time runs from 0 to 1,
                // with output every 0.01.
                double tstart = 0;
                double tend = 1;
                double hout = 0.01;
                double hmin = 0.000000001;
                double hmax = 1;
                double ErrorTolerance = 0.000001;
                if (aACMAssembly.aACMSimulation == null) //No settings stored: use the current values
                    AddACMSimulation(tstart, tend, hout, hmin, hmax, ErrorTolerance);
                ACMSimulation aACMSimulation = aACMAssembly.aACMSimulation;
                // The settings are copied field by field into the parameter object of the current
                // solver assembly, so this has to follow AddCSMAssembly.
                aACMAssembly.aACMSimulation.aCSMSimulation = aACMAssembly.aCSMAssembly.SimulationParameters();
                aACMAssembly.aACMSimulation.aCSMSimulation.Tstart = aACMSimulation.Tstart;
                aACMAssembly.aACMSimulation.aCSMSimulation.Tend = aACMSimulation.Tend;
                aACMAssembly.aACMSimulation.aCSMSimulation.Hout = aACMSimulation.Hout;
                aACMAssembly.aACMSimulation.aCSMSimulation.Hmin = aACMSimulation.Hmin;
                aACMAssembly.aACMSimulation.aCSMSimulation.Hmax = aACMSimulation.Hmax;
                aACMAssembly.aACMSimulation.aCSMSimulation.ErrorTolerance = aACMSimulation.ErrorTolerance;
            }
            catch
            {
            }
        }

        public void StartDynamic()
        {
            try
            {
                // Solver exceptions are swallowed, so a caller sees no sign of a failed start.
                COMCADSM.StartDynamic();
            }
            catch { }
        }

        public void StartKinematic()
        {
            try
            {
                // Solver exceptions are swallowed here as well.
                COMCADSM.StartKinematic();
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the whole solver model from aACMAssembly on every call.
        /// </summary>
        public void StartSimulate()
        {
            try
            {
                // Reset first, so that a failure anywhere below leaves the status false.
                SimulationStatus = false;
                AddCSMAssembly();
                ACMMarker aACMMarker;

                // The build order is assembly markers, then each part before its markers, then
                // joints, which need every referenced marker's aCSMMarker.
                foreach (Object objMarker in aACMAssembly.cACMMarker)
                {
                    aACMMarker = (ACMMarker)objMarker;
                    AddCSMAssemblyMarker(aACMMarker);
                }

                foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                {
                    AddCSMPart(aACMPart);
                    foreach (Object objMarker in aACMPart.cACMMarker)
                    {
                        aACMMarker = (ACMMarker)objMarker;
                        AddCSMMarker(aACMMarker);
                    }
                }

                #region
                foreach (ACMJoint aACMJoint in aACMAssembly.cACMJoint)
                {
                    // Fixed joints are created in the solver only. The solver object is not kept
                    // on the ACMJoint.
                    if (aACMJoint.JointType == "Fixed")
                    {
                        INMotion2010a.CSMFixedJoint aCSMFixedJoint = aACMAssembly.aCSMAssembly.AddFixedJoint();
                        // Get_ACMMarker returns null for an unknown name, and the exception that
                        // follows ends the whole build through the outer catch.
                        aCSMFixedJoint.MarkerI = Get_ACMMarker(aACMJoint.MarkerI).aCSMMarker.FullName();
                        aCSMFixedJoint.MarkerJ = Get_ACMMarker(aACMJoint.MarkerJ).aCSMMarker.FullName();
                    }

                    if (aACMJoint.JointType == "RevoluteZ")
                    {
                        aACMJoint.aCSMRevoluteJoint = aACMAssembly.aCSMAssembly.AddRevoluteJoint();
                        ACMMarker markerI = Get_ACMMarker(aACMJoint.MarkerI);
                        ACMMarker markerJ = Get_ACMMarker(aACMJoint.MarkerJ);
                        aACMJoint.aCSMRevoluteJoint.MarkerI = markerI.aCSMMarker.FullName();
                        aACMJoint.aCSMRevoluteJoint.MarkerJ = markerJ.aCSMMarker.FullName();
                        // Every RevoluteZ joint gets the same prescribed rotation formula.
                        AddCSMRotationalMotion(aACMJoint, "2*pi*time");
                    }
                }
                #endregion
                AddCSMSimulationParameters();
                // Reached only when every step above has succeeded.
                SimulationStatus = true;
            }
            catch
            {
            }
        }

        private void ACMTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies each part's pose for every solver frame into cPosRotMatVelAccData. It returns
        /// false on any exception.
        /// </summary>
        public bool testanimation()
        {
            try
            {
                short TotalNumberOfFrames = COMCADSM.NumberOfFrames();
                // TotalNoOfFrame drives the wrap in movepart.
                TotalNoOfFrame = COMCADSM.NumberOfFrames();
                Shown_Frame = 1; //The new frames start where the solids are now
                foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                {
                    aACMPart.cPosRotMatVelAccData.Clear(); //Each run collects its own frames
                }
                // Frames are 1-based. Each part's list gets one entry per frame, in order, so
                // entry k-1 is frame k; every frame move below indexes by this rule. With zero
                // frames the lists stay empty.
                for (short Frames = 1; Frames <= TotalNumberOfFrames; Frames++)
                {
                    Boolean aBoolean = COMCADSM.CheckFrame(Frames);
                    double Time = aACMAssembly.aCSMAssembly.TimeAt(Frames);
                    double[] PosVelAccData = aACMAssembly.aCSMAssembly.PosVelAccData(Frames);


                    foreach (Object objMarker in aACMAssembly.cACMMarker)
                    {
                        ACMMarker aACMMarker = (ACMMarker)objMarker;
                        double[] Pos4x4VelAccData = aACMMarker.aCSMMarker.Pos4by4VelAccData(Frames);
                    }

                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        // Each entry is the array the solver returns. The moves read elements 0 to
                        // 2 as the translation and elements 3 to 11 as the rotation rows.
                        aACMPart.cPosRotMatVelAccData.Add(aACMPart.aCSMPart.PosRotMatVelAccData(Frames));
                        foreach (Object objMarker in aACMPart.cACMMarker)
                        {
                            ACMMarker aACMMarker = (ACMMarker)objMarker;
                            double[] PosRotMatVelAccData = aACMMarker.aCSMMarker.PosRotMatVelAccData(Frames);
                        }
                    }

                    foreach (ACMJoint aACMJoint in aACMAssembly.cACMJoint)
                    {
                        if (aACMJoint.aCSMRevoluteJoint != null)
                        {
                            Array ForceTorqueData = aACMJoint.aCSMRevoluteJoint.ForceTorqueData(Frames);
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The et command. Once enabled, movepart runs every interval until dt.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("et")]
        public void enabletime()
        {
            aTimer.SynchronizingObject = ACMInterface.aACMExplorer; //Ticks run on the palette's thread, one after another
            aTimer.Enabled = true;
        }

        [Autodesk.AutoCAD.Runtime.CommandMethod("dt")]
        public void disabletime()
        {
            // Stops the ticks. Current_Frame and Shown_Frame keep their values, so et resumes from
            // the frame where the timer stopped.
            aTimer.Enabled = false;
        }

        /// <summary>
        /// The testa command. It plays all frames in one pass and then puts the solids back where
        /// they started.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("testa")]
        public void testanimate()
        {
            DocumentLock aDocumentLock = null;
            try
            {
                aDocumentLock = ProjectDocument.LockDocument();
                short TotalNumberOfFrames = COMCADSM.NumberOfFrames();
                for (short Frames = 1; Frames <= TotalNumberOfFrames; Frames++)
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        // Frame 1 applies that frame's absolute pose to the solid.
                        if (Frames == 1)
                        {
                            double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[Frames - 1];

                            double TransX = PosRotMatVelAccData[0];
                            double TransY = PosRotMatVelAccData[1];
                            double TransZ = PosRotMatVelAccData[2];
                            double RotM11 = PosRotMatVelAccData[3];
                            double RotM12 = PosRotMatVelAccData[4];
                            double RotM13 = PosRotMatVelAccData[5];
                            double RotM21 = PosRotMatVelAccData[6];
                            double RotM22 = PosRotMatVelAccData[7];
                            double RotM23 = PosRotMatVelAccData[8];
                            double RotM31 = PosRotMatVelAccData[9];
                            double RotM32 = PosRotMatVelAccData[10];
                            double RotM33 = PosRotMatVelAccData[11];

                            // Each part and frame gets its own transaction, so a failure midway
                            // keeps the commits made before it.
                            Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                            try
                            {
                                double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                               RotM21, RotM22, RotM23, TransY,
                                                               RotM31, RotM32, RotM33, TransZ,
                                                               0     ,      0,      0,      1 };
                                Matrix3d aMatrix = new Matrix3d(Matrix);

                                Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                                aEntity.UpgradeOpen();
                                aEntity.TransformBy(aMatrix);
                                aTransaction.Commit();
                            }
                            finally
                            {
                                aTransaction.Dispose();
                            }
                        }
                        else if (Frames > 1)
                        {
                            // Later frames apply M(k)·M(k-1)⁻¹, the step from the previous pose.
                            // For example, translations (10,0,0) and then (10,3,0) move the solid
                            // by (0,3,0).
                            double[] PosRotMatVelAccData_0 = (double[])aACMPart.cPosRotMatVelAccData[Frames - 2];
                            double[] PosRotMatVelAccData_1 = (double[])aACMPart.cPosRotMatVelAccData[Frames - 1];
                            double TransX0 = PosRotMatVelAccData_0[0];
                            double TransY0 = PosRotMatVelAccData_0[1];
                            double TransZ0 = PosRotMatVelAccData_0[2];
                            double RotM110 = PosRotMatVelAccData_0[3];
                            double RotM120 = PosRotMatVelAccData_0[4];
                            double RotM130 = PosRotMatVelAccData_0[5];
                            double RotM210 = PosRotMatVelAccData_0[6];
                            double RotM220 = PosRotMatVelAccData_0[7];
                            double RotM230 = PosRotMatVelAccData_0[8];
                            double RotM310 = PosRotMatVelAccData_0[9];
                            double RotM320 = PosRotMatVelAccData_0[10];
                            double RotM330 = PosRotMatVelAccData_0[11];
                            double TransX1 = PosRotMatVelAccData_1[0];
                            double TransY1 = PosRotMatVelAccData_1[1];
                            double TransZ1 = PosRotMatVelAccData_1[2];
                            double RotM111 = PosRotMatVelAccData_1[3];
                            double RotM121 = PosRotMatVelAccData_1[4];
                            double RotM131 = PosRotMatVelAccData_1[5];
                            double RotM211 = PosRotMatVelAccData_1[6];
                            double RotM221 = PosRotMatVelAccData_1[7];
                            double RotM231 = PosRotMatVelAccData_1[8];
                            double RotM311 = PosRotMatVelAccData_1[9];
                            double RotM321 = PosRotMatVelAccData_1[10];
                            double RotM331 = PosRotMatVelAccData_1[11];

                            Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                            try
                            {
                                double[] Matrix0 = new double[16] { RotM110, RotM120, RotM130, TransX0,
                                                               RotM210, RotM220, RotM230, TransY0,
                                                               RotM310, RotM320, RotM330, TransZ0,
                                                               0     ,      0,      0,      1 };
                                double[] Matrix1 = new double[16] { RotM111, RotM121, RotM131, TransX1,
                                                               RotM211, RotM221, RotM231, TransY1,
                                                               RotM311, RotM321, RotM331, TransZ1,
                                                               0     ,      0,      0,      1 };
                                Matrix3d aMatrix0 = new Matrix3d(Matrix0);
                                Matrix3d aMatrix0_inv = aMatrix0.Inverse();
                                Matrix3d aMatrix1 = new Matrix3d(Matrix1);
                                // PreMultiplyBy puts aMatrix1 on the left, giving aMatrix1 ×
                                // aMatrix0_inv.
                                Matrix3d aMatrix = aMatrix0_inv.PreMultiplyBy(aMatrix1);

                                Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                                aEntity.UpgradeOpen();
                                aEntity.TransformBy(aMatrix);
                                aTransaction.Commit();
                            }
                            finally
                            {
                                aTransaction.Dispose();
                            }
                        }
                    }
                }

                // The steps applied above telescope to M(N). Applying its inverse brings each
                // solid back to its starting geometry, which is why Shown_Frame is left unchanged.
                foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                {
                    double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[TotalNumberOfFrames - 1];
                    double TransX = PosRotMatVelAccData[0];
                    double TransY = PosRotMatVelAccData[1];
                    double TransZ = PosRotMatVelAccData[2];
                    double RotM11 = PosRotMatVelAccData[3];
                    double RotM12 = PosRotMatVelAccData[4];
                    double RotM13 = PosRotMatVelAccData[5];
                    double RotM21 = PosRotMatVelAccData[6];
                    double RotM22 = PosRotMatVelAccData[7];
                    double RotM23 = PosRotMatVelAccData[8];
                    double RotM31 = PosRotMatVelAccData[9];
                    double RotM32 = PosRotMatVelAccData[10];
                    double RotM33 = PosRotMatVelAccData[11];

                    Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                    try
                    {
                        double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                               RotM21, RotM22, RotM23, TransY,
                                                               RotM31, RotM32, RotM33, TransZ,
                                                               0     ,      0,      0,      1 };
                        Matrix3d aMatrix = new Matrix3d(Matrix);
                        Matrix3d aMatrix0_inv = aMatrix.Inverse();

                        Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                        aEntity.UpgradeOpen();
                        aEntity.TransformBy(aMatrix0_inv);
                        aTransaction.Commit();
                    }
                    finally
                    {
                        aTransaction.Dispose();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The lock is released even when indexing or a transaction fails.
                if (aDocumentLock != null) aDocumentLock.Dispose();
            }
        }

        /// <summary>
        /// Static so that the static timer handler can use it. aFrame is 1-based, like the stored
        /// list.
        /// </summary>
        private static Matrix3d FrameMatrix(ACMPart aACMPart, short aFrame) //The part's pose at the frame
        {
            double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
            // Puts elements 0 to 2 into the translation column and fills the 3×3 rotation row by
            // row from elements 3 to 11, with a constant bottom row.
            return new Matrix3d(new double[16] { PosRotMatVelAccData[3], PosRotMatVelAccData[4], PosRotMatVelAccData[5], PosRotMatVelAccData[0],
                                                 PosRotMatVelAccData[6], PosRotMatVelAccData[7], PosRotMatVelAccData[8], PosRotMatVelAccData[1],
                                                 PosRotMatVelAccData[9], PosRotMatVelAccData[10], PosRotMatVelAccData[11], PosRotMatVelAccData[2],
                                                 0, 0, 0, 1 });
        }

        /// <summary>
        /// Treats the first nine elements as a 3×3 matrix a to i in row order and overwrites them
        /// in place, returning the same array.
        /// </summary>
        public double[] inverseMatrix(double[] aDouble)
        {
            double a = aDouble[0];
            double b = aDouble[1];
            double c = aDouble[2];
            double d = aDouble[3];
            double e = aDouble[4];
            double f = aDouble[5];
            double g = aDouble[6];
            double h = aDouble[7];
            double i = aDouble[8];
            // Computes the determinant by cofactor expansion along the first row.
            double idet = a * (e * i - f * h) + b * (f * g - i * d) + c * (d * h - e * g);
            // Writes the transpose divided by the determinant. For a rotation the determinant is
            // 1, so this is the inverse: 90° about Z, {0,-1,0, 1,0,0, 0,0,1}, gives {0,1,0,
            // -1,0,0, 0,0,1}. A zero determinant gives infinities or NaN, because double division
            // does not throw.
            aDouble[0] = (a) / idet;
            aDouble[1] = (d) / idet;
            aDouble[2] = (g) / idet;
            aDouble[3] = (b) / idet;
            aDouble[4] = (e) / idet;
            aDouble[5] = (h) / idet;
            aDouble[6] = (c) / idet;
            aDouble[7] = (f) / idet;
            aDouble[8] = (i) / idet;

            return aDouble;
        }

        /// <summary>
        /// The f1 command moves every solid to frame 1. Right after testanimation Shown_Frame is 1,
        /// so the step is the identity and nothing moves.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f1")]
        public void MovePartByFrame1()
        {
            try
            {
                short aFrame = 1;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            // The step is M(aFrame)·M(Shown_Frame)⁻¹. Going from Shown_Frame 3 to
                            // frame 1, the solid undoes frame 3's pose and takes frame 1's.
                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    // Written only after every part has moved. If one part fails, the catch skips
                    // this line, so Shown_Frame keeps the old frame while the parts before it have
                    // already moved.
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The f2 command works like f1 for frame 2. From Shown_Frame 1 the step is M(2)·M(1)⁻¹.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f2")]
        public void MovePartByFrame2()
        {
            try
            {
                short aFrame = 2;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The f3 command applies the inverse of frame 3's pose directly, instead of a step from
        /// Shown_Frame, and leaves Shown_Frame unchanged.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f3")]
        public void MovePartByFrame3()
        {
            DocumentLock aDocumentLock = null;
            try
            {
                short aFrame = 3;
                aDocumentLock = ProjectDocument.LockDocument();
                foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                {
                    double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                    double TransX = PosRotMatVelAccData[0];
                    double TransY = PosRotMatVelAccData[1];
                    double TransZ = PosRotMatVelAccData[2];
                    double RotM11 = PosRotMatVelAccData[3];
                    double RotM12 = PosRotMatVelAccData[4];
                    double RotM13 = PosRotMatVelAccData[5];
                    double RotM21 = PosRotMatVelAccData[6];
                    double RotM22 = PosRotMatVelAccData[7];
                    double RotM23 = PosRotMatVelAccData[8];
                    double RotM31 = PosRotMatVelAccData[9];
                    double RotM32 = PosRotMatVelAccData[10];
                    double RotM33 = PosRotMatVelAccData[11];

                    Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                    try
                    {
                        double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                               RotM21, RotM22, RotM23, TransY,
                                                               RotM31, RotM32, RotM33, TransZ,
                                                               0     ,      0,      0,      1 };
                        Matrix3d aMatrix = new Matrix3d(Matrix);
                        Matrix3d aMatrix_inv = aMatrix.Inverse();

                        Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                        aEntity.UpgradeOpen();
                        aEntity.TransformBy(aMatrix_inv);
                        aTransaction.Commit();
                    }
                    finally
                    {
                        aTransaction.Dispose();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The lock is released on every path out of the command.
                if (aDocumentLock != null) aDocumentLock.Dispose();
            }
        }

        /// <summary>
        /// The f4 command moves the solids from Shown_Frame to frame 4. With fewer than four
        /// recorded frames, the first part's indexing throws and nothing moves.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f4")]
        public void MovePartByFrame4()
        {
            try
            {
                short aFrame = 4;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The f5 command moves the solids from Shown_Frame to frame 5 and then records 5 as shown.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f5")]
        public void MovePartByFrame5()
        {
            try
            {
                short aFrame = 5;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The f6 command moves the solids from Shown_Frame to frame 6 and then records 6 as shown.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f6")]
        public void MovePartByFrame6()
        {
            try
            {
                short aFrame = 6;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The f7 command moves the solids from Shown_Frame to frame 7 and then records 7 as shown.
        /// </summary>
        [Autodesk.AutoCAD.Runtime.CommandMethod("f7")]
        public void MovePartByFrame7()
        {
            try
            {
                short aFrame = 7;
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// General form of the f commands for any 1-based frame. Frame 0, or a frame past the
        /// recorded count, throws on indexing, and no solid moves.
        /// </summary>
        public void MovePartByFrame(short aFrame)
        {
            try
            {
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[aFrame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = aFrame;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Timer tick. It moves all solids to Current_Frame, records that frame as shown, and then
        /// advances.
        /// </summary>
        private static void movepart(object source, ElapsedEventArgs e)
        {
            // An exception skips the increment below, so the next tick tries the same frame again.
            try
            {
                // Each tick edits the database outside a command, so it locks the project document
                // first.
                using (DocumentLock aDocumentLock = ProjectDocument.LockDocument())
                {
                    foreach (ACMPart aACMPart in aACMAssembly.cACMPart)
                    {
                        double[] PosRotMatVelAccData = (double[])aACMPart.cPosRotMatVelAccData[Current_Frame - 1];
                        double TransX = PosRotMatVelAccData[0];
                        double TransY = PosRotMatVelAccData[1];
                        double TransZ = PosRotMatVelAccData[2];
                        double RotM11 = PosRotMatVelAccData[3];
                        double RotM12 = PosRotMatVelAccData[4];
                        double RotM13 = PosRotMatVelAccData[5];
                        double RotM21 = PosRotMatVelAccData[6];
                        double RotM22 = PosRotMatVelAccData[7];
                        double RotM23 = PosRotMatVelAccData[8];
                        double RotM31 = PosRotMatVelAccData[9];
                        double RotM32 = PosRotMatVelAccData[10];
                        double RotM33 = PosRotMatVelAccData[11];

                        Transaction aTransaction = ProjectDocument.TransactionManager.StartTransaction();
                        try
                        {
                            double[] Matrix = new double[16] { RotM11, RotM12, RotM13, TransX,
                                                                   RotM21, RotM22, RotM23, TransY,
                                                                   RotM31, RotM32, RotM33, TransZ,
                                                                   0     ,      0,      0,      1 };
                            Matrix3d aMatrix = new Matrix3d(Matrix);

                            Entity aEntity = aTransaction.GetObject(aACMPart.ObjectID, OpenMode.ForRead) as Entity;
                            aEntity.UpgradeOpen();
                            aEntity.TransformBy(FrameMatrix(aACMPart, Shown_Frame).Inverse().PreMultiplyBy(aMatrix)); //From the frame shown to this one
                            aTransaction.Commit();
                        }
                        finally
                        {
                            aTransaction.Dispose();
                        }
                    }
                    Shown_Frame = Current_Frame;
                }
                // Advances and wraps. With TotalNoOfFrame 3 the frames go 1, 2, 3, 1, and the step
                // from 3 back to 1 returns the solids to frame 1's pose.
                Current_Frame++;
                if (Current_Frame > TotalNoOfFrame)
                {
                   Current_Frame = 1;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// The Fixed item opens the same add-joint dialog as the Joint item.
        /// </summary>
        private void MI_Fixed_Click(object sender, EventArgs e)
        {
            ACMMainClass.aACMInterface.CreateAddJointDialog();
        }

        /// <summary>
        /// Builds a small stand-alone solver model: a ground marker, one part, and a revolute joint
        /// driven by "2*pi*time". It does not touch aACMAssembly or the drawing, and it sets
        /// parameters but starts no run.
        /// </summary>
        public void testsimulation()
        {
            try
            {
                INMotion2010a.CSMAssembly aCSMAssembly = COMCADSM.AddAssembly() as INMotion2010a.CSMAssembly;
                aCSMAssembly.Name = "test";
                double[] Gravity = new double[3] { 10, 0, 0 };
                aCSMAssembly.Gravity = Gravity;
                INMotion2010a.CSMMarker AssemblyCSMMarker = aCSMAssembly.AddMarker();
                AssemblyCSMMarker.Name = "AssemblyMarker";

                double[] AsmMarkerMFf = new double[16] { 1, 0, 0, 0,
                                                         0, 1, 0, 0,
                                                         0, 0, 1, 0,
                                                         0, 0, 0, 1 };
                AssemblyCSMMarker.MFf = AsmMarkerMFf;

                INMotion2010a.CSMMarker JCSMMarker = aCSMAssembly.AddMarker();
                JCSMMarker.Name = "Mark1";

                double[] Jmfmatrix = new double[16] { 1, 0, 0, 0,
                                                         0, 1, 0, 0,
                                                         0, 0, 1, 0,
                                                         0, 0, 0, 1};
                JCSMMarker.MFf = Jmfmatrix; 

                INMotion2010a.CSMPart aCSMPart = aCSMAssembly.AddPart();
                aCSMPart.Name = "Part1";

                double[] aCSMPartMFf = new double[16] { 1, 0, 0, 0,
                                                       0, 1, 0, 0,
                                                       0, 0, 1, 0,
                                                       0, 0, 0, 1 };
                aCSMPart.MFf = aCSMPartMFf;
                double[] vOfO = new double[3] { 0, 0, 0 };
                aCSMPart.vOfO = vOfO;
                double[] OmeOfO = new double[3] { 0, 0, 0 };
                aCSMPart.OmeOfO = OmeOfO; 

                // Add a Mass Marker to the part.
                INMotion2010a.CSMMassMarker CSMMassMarker1 = aCSMPart.AddMassMarker();
                double mass1 = 5.0;
                CSMMassMarker1.Mass = mass1;
                double[] InertiaMatrixComponent1 = new double[6] { 1, 1, 1, 0, 0, 0 };
                CSMMassMarker1.IxxIyyIzzIxyIxzIyzCM = InertiaMatrixComponent1;

                //2nd CSMMarker
                INMotion2010a.CSMMarker CSMMarker2 = aCSMPart.AddMarker();
                CSMMarker2.Name = "Mark2";
                // The same identity pose, written on one line.
                double[] CSMMarker2MFf = new double[16] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
                CSMMarker2.MFf = CSMMarker2MFf;

                //RevoluteJoints
                INMotion2010a.CSMRevoluteJoint revJnt1;
                INMotion2010a.CSMRotationalMotion rJntRotation;
                revJnt1 = aCSMAssembly.AddRevoluteJoint();
                // Mark1 belongs to the assembly and Mark2 to the part, so the joint links the part
                // to ground.
                revJnt1.MarkerI = JCSMMarker.FullName();
                revJnt1.MarkerJ = CSMMarker2.FullName();
                rJntRotation = revJnt1.AddRotation();
                rJntRotation.Rotation = "2*pi*time";

                INMotion2010a.CSMSimulation simulation1 = aCSMAssembly.SimulationParameters();
                double tstart1 = 0.0;
                double tend1 = 1.0;
                // Output every 0.1 here, compared with 0.01 in AddCSMSimulationParameters.
                double hout1 = 0.1;
                double hmin1 = 0.000000001;
                double hmax1 = 1.0;
                double ErrorTolerance1 = 0.000001;
                simulation1.Tstart = tstart1;
                simulation1.Tend = tend1;
                simulation1.Hout = hout1;
                simulation1.Hmin = hmin1;
                simulation1.Hmax = hmax1;
                simulation1.ErrorTolerance = ErrorTolerance1;
            }
            catch { }
        }

        /// <summary>
        /// The Tools &gt; Options item opens the registration dialog.
        /// </summary>
        private void MOptionsTools_Click(object sender, EventArgs e)
        {
            ACMMainClass.aACMInterface.CreateRegistrationDialog();
        }
    }
}
