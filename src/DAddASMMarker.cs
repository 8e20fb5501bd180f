/*
 * Adds a marker to the assembly: OK with a name asks at the command line for the point where
 * the marker block goes, inserts it there and adds the marker through the explorer; an empty
 * name adds nothing. The form is reused, so each opening starts with an empty name.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace MotionAddon
{
public class DAddASMMarker : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox NameTBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelBtn;

    private System.ComponentModel.IContainer components = null;

    protected ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);

    public DAddASMMarker()
    {
        InitializeComponent();
    }

    // Load fires on every ShowDialog (the handle is remade each time), so this resets each opening.
    private void DAddASMMarker_Load(object sender, EventArgs e)
    {
        NameTBox.Text = "";
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
        if (NameTBox.Text != "")
        {
            AddMarker(NameTBox.Text, M_E.AddBlockMarker());
            this.Close();
        }
    }

    // DAddMarker adds the marker to the selected part instead.
    protected virtual void AddMarker(string MarkerName, ObjectId MarkerObjectId)
    {
        M_E.AddAssemblyACMMarker(MarkerName, MarkerObjectId);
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
        this.NameTBox = new System.Windows.Forms.TextBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelBtn = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(12, 15);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(38, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Name:";
        // 
        // NameTBox
        // 
        this.NameTBox.Location = new System.Drawing.Point(66, 12);
        this.NameTBox.Name = "NameTBox";
        this.NameTBox.Size = new System.Drawing.Size(140, 20);
        this.NameTBox.TabIndex = 1;
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(50, 45);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 2;
        this.OKButton.Text = "OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelBtn
        // 
        this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelBtn.Location = new System.Drawing.Point(131, 45);
        this.CancelBtn.Name = "CancelBtn";
        this.CancelBtn.Size = new System.Drawing.Size(75, 23);
        this.CancelBtn.TabIndex = 3;
        this.CancelBtn.Text = "Cancel";
        this.CancelBtn.UseVisualStyleBackColor = true;
        // 
        // DAddASMMarker
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelBtn;
        this.ClientSize = new System.Drawing.Size(218, 80);
        this.Controls.Add(this.CancelBtn);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.NameTBox);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DAddASMMarker";
        this.Text = "New Assembly Marker";
        this.Load += new System.EventHandler(this.DAddASMMarker_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
