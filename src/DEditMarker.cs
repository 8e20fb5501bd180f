/*
 * Edits the position of the marker selected in the explorer as its X, Y, Z offset from its part's
 * centroid (a marker has no angle). Each opening shows the current offset; OK moves the marker's
 * block by the difference between the typed offset and the current one, and moves nothing if a
 * field is not a number.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace MotionAddon
{
public class DEditMarker : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox XTBox;
    private System.Windows.Forms.TextBox YTBox;
    private System.Windows.Forms.TextBox ZTBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelBtn;

    private System.ComponentModel.IContainer components = null;

    private ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);

    public DEditMarker()
    {
        InitializeComponent();
    }

    // Load fires on every ShowDialog (the handle is remade each time), so this re-reads each opening.
    // "R" round-trips, so values left as shown give a zero displacement.
    private void DEditMarker_Load(object sender, EventArgs e)
    {
        // Three "R" strings are read back exactly. For example, an offset of (1, 2, 0) shows as
        // "1", "2" and "0".
        Point3d Distance = M_E.GetMarkerDistance();
        XTBox.Text = Distance.X.ToString("R");
        YTBox.Text = Distance.Y.ToString("R");
        ZTBox.Text = Distance.Z.ToString("R");
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
        double X, Y, Z;
        // TryParse uses the current culture. The first field that fails returns with the form
        // still open and nothing moved.
        if (!double.TryParse(XTBox.Text, out X) || !double.TryParse(YTBox.Text, out Y)
            || !double.TryParse(ZTBox.Text, out Z))
            return;

        try
        {
            // The offset is read again here rather than kept from Load, so the move is relative to
            // where the marker is now. For example, current (1, 2, 0) and typed (4, 2, -1) give a
            // displacement of (3, 0, -1).
            Point3d Distance = M_E.GetMarkerDistance();
            Vector3d Displacement = new Vector3d(X - Distance.X, Y - Distance.Y, Z - Distance.Z);
            // If an exception comes before Commit, disposing the transaction aborts it and the
            // block does not move. The lock is released after the transaction by the nested
            // usings.
            using (DocumentLock l = ACMExplorer.ProjectDocument.LockDocument())
            using (Transaction tr = ACMExplorer.ProjectDocument.TransactionManager.StartTransaction())
            {
                Entity MarkerEntity = tr.GetObject(M_E.SelectedMarker.ObjectID, OpenMode.ForWrite) as Entity;
                // A pure translation, so the block keeps its orientation.
                MarkerEntity.TransformBy(Matrix3d.Displacement(Displacement));
                tr.Commit();
            }
        }
        catch
        {
        }
        // Reached after the catch as well, so a failed move still closes the form, unlike a parse
        // failure.
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.XTBox = new System.Windows.Forms.TextBox();
        this.YTBox = new System.Windows.Forms.TextBox();
        this.ZTBox = new System.Windows.Forms.TextBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelBtn = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(12, 15);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(17, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "X:";
        // 
        // XTBox
        // 
        this.XTBox.Location = new System.Drawing.Point(40, 12);
        this.XTBox.Name = "XTBox";
        this.XTBox.Size = new System.Drawing.Size(166, 20);
        this.XTBox.TabIndex = 1;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(12, 41);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(17, 13);
        this.label2.TabIndex = 2;
        this.label2.Text = "Y:";
        // 
        // YTBox
        // 
        this.YTBox.Location = new System.Drawing.Point(40, 38);
        this.YTBox.Name = "YTBox";
        this.YTBox.Size = new System.Drawing.Size(166, 20);
        this.YTBox.TabIndex = 3;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 67);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(17, 13);
        this.label3.TabIndex = 4;
        this.label3.Text = "Z:";
        // 
        // ZTBox
        // 
        this.ZTBox.Location = new System.Drawing.Point(40, 64);
        this.ZTBox.Name = "ZTBox";
        this.ZTBox.Size = new System.Drawing.Size(166, 20);
        this.ZTBox.TabIndex = 5;
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(50, 98);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 6;
        this.OKButton.Text = "OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelBtn
        // 
        this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelBtn.Location = new System.Drawing.Point(131, 98);
        this.CancelBtn.Name = "CancelBtn";
        this.CancelBtn.Size = new System.Drawing.Size(75, 23);
        this.CancelBtn.TabIndex = 7;
        this.CancelBtn.Text = "Cancel";
        this.CancelBtn.UseVisualStyleBackColor = true;
        // 
        // DEditMarker
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelBtn;
        this.ClientSize = new System.Drawing.Size(218, 133);
        this.Controls.Add(this.CancelBtn);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.ZTBox);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.YTBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.XTBox);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DEditMarker";
        this.Text = "Marker Position";
        this.Load += new System.EventHandler(this.DEditMarker_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
