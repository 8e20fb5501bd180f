/*
 * Modeless WinForms dialog that lets the user pick a face of a 3D solid and outlines that face's
 * edges in red as transient graphics. Add hides the dialog, locks the active document and runs
 * PickFace. PickFace asks for a solid, casts a line along the view direction through the pick
 * point and keeps the nearer of the first two hits. If that point lies on a face, it draws each
 * edge curve of the face. The drawn graphics are kept in a list so that Remove, or the next pick,
 * can erase and dispose them, and closing the form by the user only hides it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using INMotion2010a;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using AC = Autodesk.AutoCAD;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Linq;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using AcGePoint3d = Autodesk.AutoCAD.Geometry.Point3d;
using AcGePoint3dCollection = Autodesk.AutoCAD.Geometry.Point3dCollection;
using AcGeVector3d = Autodesk.AutoCAD.Geometry.Vector3d;


namespace MotionAddon
{
    public class DAddContraint : Form
    {
        #region Form Controls
        /// <summary>
        /// Holds every transient drawable now on screen. Anything not in this list cannot be erased
        /// later, because EraseTransient needs the same object that was added.
        /// </summary>
        private List<Drawable> _drawn = new List<Drawable>();
        private GroupBox groupBox1;
        private Button Add;
        private Button Remove;
        private Button Apply;
        private Button Close;
        private TextBox textBox1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is never assigned here, so in practice only the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a text box inside a group box above two rows of buttons. Add, Remove and Close
        /// are given click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.textBox1 = new TextBox();
            this.Add = new Button();
            this.Remove = new Button();
            this.Apply = new Button();
            this.Close = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(200, 93);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Items to constrain:";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(6, 19);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(188, 68);
            this.textBox1.TabIndex = 5;
            // 
            // Add
            // 
            this.Add.Location = new Point(18, 111);
            this.Add.Name = "Add";
            this.Add.Size = new Size(75, 23);
            this.Add.TabIndex = 1;
            this.Add.Text = "Add";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.Click += new EventHandler(this.Add_Click);
            // 
            // Remove
            // 
            this.Remove.Location = new Point(131, 111);
            this.Remove.Name = "Remove";
            this.Remove.Size = new Size(75, 23);
            this.Remove.TabIndex = 2;
            this.Remove.Text = "Remove";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Click += new EventHandler(this.Remove_Click);
            // 
            // Apply
            // 
            this.Apply.Location = new Point(18, 150);
            this.Apply.Name = "Apply";
            this.Apply.Size = new Size(75, 23);
            this.Apply.TabIndex = 3;
            this.Apply.Text = "Apply";
            this.Apply.UseVisualStyleBackColor = true;
            // 
            // Close
            // 
            this.Close.Location = new Point(131, 150);
            this.Close.Name = "Close";
            this.Close.Size = new Size(75, 23);
            this.Close.TabIndex = 4;
            this.Close.Text = "Close";
            this.Close.UseVisualStyleBackColor = true;
            this.Close.Click += new EventHandler(this.Close_Click);
            // 
            // AddContraintDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(223, 183);
            this.Controls.Add(this.Close);
            this.Controls.Add(this.Apply);
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.Add);
            this.Controls.Add(this.groupBox1);
            this.Name = "AddContraintDialog";
            this.Text = "AddContraintDialog";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        public DAddContraint()
        {
            InitializeComponent();
            // Cancels closing started by the user and hides the form instead, so the same instance
            // and its drawn list survive to be shown again. Other close reasons still close the
            // form.
            this.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; this.Hide(); } };
        }
        private void Add_Click(Object sender, EventArgs e)
        {
            // The dialog is hidden so it does not cover the drawing during the pick. The finally
            // block shows it again and releases the lock even if PickFace throws.
            this.Visible = false;

            // Lock the doc so the user can't mess around!
            DocumentLock doclock =
              Application.DocumentManager.MdiActiveDocument.LockDocument();

            try
            {
                // Perform the face selection
                this.PickFace();
            }
            finally
            {
                // Release the lock
                doclock.Dispose();
                // Show the UI again

                this.Visible = true;
            }
        }

        /// <summary>
        /// Erases every outline drawn so far, not a single item.
        /// </summary>
        private void Remove_Click(Object sender, EventArgs e)
        {
            ClearDrawnGraphics();
        }

        private void Close_Click(Object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Handle selection of a single face from a solid
        /// </summary>
        public void PickFace()
        {
            // ClearDrawnGraphics runs before the prompt, so each pick removes the previous outline
            // even if the new pick is cancelled or misses a face.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Clear any existing highlighted hit-test graphics            
            ClearDrawnGraphics();

            // Request user to select an object
            PromptEntityOptions promptEntOpts =
              new PromptEntityOptions("\nSelect face of solid:");
            promptEntOpts.SetRejectMessage("\nMust be a 3D solid.");
            // false turns off exact matching, so classes derived from Solid3d are accepted too.
            promptEntOpts.AddAllowedClass(typeof(Solid3d), false);

            PromptEntityResult promptEntRes = ed.GetEntity(promptEntOpts);
            if (promptEntRes.Status != PromptStatus.OK)
                return;

            Transaction tr = db.TransactionManager.StartTransaction();
            using (tr)
            {
                Solid3d sol = tr.GetObject(promptEntRes.ObjectId, OpenMode.ForRead) as Solid3d;
                if (sol != null)
                {
                    // Create a Brep from the selected Solid using the BRep API

                    using (Brep brp = new Brep(sol))
                    {
                        // Determine Z-axis direction 
                        AcGePoint3d ptCameraDir = (AcGePoint3d)
                          Application.GetSystemVariable("VIEWDIR");

                        // Set up the top and bottom points - use -Z axis as basis
                        AcGePoint3d ptBottom = promptEntRes.PickedPoint;
                        // The top point is the pick point shifted by minus VIEWDIR. For example, a
                        // pick at (5,5,10) with VIEWDIR (0,0,1) gives (5,5,9). Line3d is
                        // unbounded, so the two points only fix the direction of the test line.
                        AcGePoint3d ptTop = promptEntRes.PickedPoint -
                          (ptCameraDir - AcGePoint3d.Origin);

                        Hit[] hits;
                        using (Line3d testLine = new Line3d(ptBottom, ptTop))
                        {
                            hits = brp.GetLineContainment(testLine, 2);
                        }
                        // If we don't have at least two meet-points then it's not convex
                        if (hits == null || hits.Length < 2)
                            return;

                        // Just take the closest of the two hits
                        double hitDist = (ptBottom - ptTop).Length;
                        // hitDist starts at the pick-to-top distance, so a hit farther from ptTop
                        // than that never replaces index 0. Only hits[0] and hits[1] are compared.
                        // Example: with ptTop 1 from the pick and hits 4 and 0.5 from ptTop,
                        // closestIdx becomes 1.
                        int closestIdx = 0;
                        for (int i = 0; i < 2; i++)
                        {
                            Hit curHit = hits[i];
                            double curDist = (curHit.Point - ptTop).Length;
                            if (curDist < hitDist)
                            {
                                hitDist = curDist;
                                closestIdx = i;
                            }
                        }

                        // Now check whether the point is contained by the face
                        List<Curve3d> curves = new List<Curve3d>();
                        // curves is filled only when the hit point lies on a face boundary;
                        // otherwise nothing is drawn and the list stays empty.
                        if (CheckContainment(ed, brp, hits[closestIdx].Point, ref curves))
                        {
                            // If we are on the face
                            // then we highlight our hovered face
                            TransientManager tm = TransientManager.CurrentTransientManager;
                            IntegerCollection intCol = new IntegerCollection();
                            foreach (Curve3d curve in curves)
                            {
                                Drawable d = GetDrawable(curve);
                                // DirectTopmost draws each edge over the other geometry, and the
                                // same drawable is kept so that ClearDrawnGraphics can pass it to
                                // EraseTransient.
                                tm.AddTransient(d, TransientDrawingMode.DirectTopmost, 0, intCol);

                                // Keep track of the transient graphics so they can be erased later
                                _drawn.Add(d);
                            }
                        }
                    }
                }
                // Commit and dispose of the transaction
                tr.Commit();
            }
        }
        /// <summary>
        /// Erases the transient graphics that were added for the hit-test
        /// </summary>
        private void ClearDrawnGraphics()
        {
            TransientManager tm = TransientManager.CurrentTransientManager;
            IntegerCollection intCol = new IntegerCollection();
            // Each drawable is erased and then disposed. The list is cleared afterwards, so a
            // second call does nothing.
            foreach (Drawable d in _drawn)
            {
                tm.EraseTransient(d, intCol);
                d.Dispose();
            }
            _drawn.Clear();
        }

        /// <summary>
        /// Returns a drawable object that should be used for the passed-in curve
        /// </summary>
        private Drawable GetDrawable(Curve3d curve)
        {
            // Turns the geometric edge curve into an Entity so it can be drawn as a transient
            // object.
            Entity line = Curve.CreateFromGeCurve(curve);
            line.ColorIndex = 1; // Red
            return line;
        }

        /// <summary>
        /// Returns true only when pt lies on the solid's boundary and the BRep entity there is a
        /// Face whose loops could be walked. It appends every edge curve of every loop, outer and
        /// inner, to whatever curves already held.
        /// </summary>
        private static bool CheckContainment(
          Editor ed,
          Brep brp,
          Point3d pt,
          ref List<Curve3d> curves
        )
        {
            bool blnSucceeded = false;

            PointContainment pc;
            using (BrepEntity ent = brp.GetPointContainment(pt, out pc))
            {
                // If we are on the boundary of the solid
                // then we collect the edges of the face
                if (pc == PointContainment.OnBoundary)
                {
                    Face face = ent as Face;
                    if (face != null)
                    {
                        try
                        {
                            foreach (BoundaryLoop lp in face.Loops)
                            {
                                foreach (Edge edge in lp.Edges)
                                {
                                    curves.Add(edge.Curve);
                                }
                            }
                            // Set only after all loops are walked, so a BRep exception partway
                            // through returns false even though curves may already hold some
                            // edges.
                            blnSucceeded = true;
                        }
                        catch (Autodesk.AutoCAD.BoundaryRepresentation.Exception)
                        {
                            // This is returned for certain types of point containment
                            blnSucceeded = false;
                        }
                    }
                }

                return blnSucceeded;
            }
        }
    }
}
