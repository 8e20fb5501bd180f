/*
 * Adds a part to the assembly: a name, and optionally a solid picked in the drawing (a part with
 * no solid is sketched later). OK adds the part through the explorer unless the name is empty or
 * already known. The form is reused, so each opening starts with an empty name and no solid.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace MotionAddon
{
public class DAddPart : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox NameTBox;
    private System.Windows.Forms.Button SelectSolidButton;
    private System.Windows.Forms.Label SolidLabel;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelBtn;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Read once, while the form is being constructed, so the form works with the explorer that was
    /// current at that moment.
    /// </summary>
    private ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);
    /// <summary>
    /// ObjectId.Null stands for "no solid" and is passed to AddACMPart unchanged when nothing was
    /// picked.
    /// </summary>
    private ObjectId PartObjectId = ObjectId.Null;

    public DAddPart()
    {
        InitializeComponent();
    }

    // Load fires on every ShowDialog (the handle is remade each time), so this resets each opening.
    private void DAddPart_Load(object sender, EventArgs e)
    {
        NameTBox.Text = "";
        PartObjectId = ObjectId.Null;
        SolidLabel.Text = "No solid";
    }

    private void SelectSolidButton_Click(object sender, EventArgs e)
    {
        // A new pick replaces the earlier one, and a pick that comes back as ObjectId.Null clears
        // it, so the label always matches the id that OK will use.
        PartObjectId = M_E.selectobjects();
        SolidLabel.Text = PartObjectId == ObjectId.Null ? "No solid" : "Solid picked";
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
        // The name is compared as typed, without trimming, so a name of only spaces passes the
        // empty check. When either test fails, nothing is added and the dialog stays open.
        if (NameTBox.Text != "" && !M_E.InPartsArraybyName(NameTBox.Text))
        {
            M_E.AddACMPart(NameTBox.Text, PartObjectId);
            // Close on a modal dialog hides the form instead of disposing it, which is what lets
            // the same instance be shown again.
            this.Close();
        }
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
        this.SelectSolidButton = new System.Windows.Forms.Button();
        this.SolidLabel = new System.Windows.Forms.Label();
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
        // SelectSolidButton
        // 
        this.SelectSolidButton.Location = new System.Drawing.Point(12, 42);
        this.SelectSolidButton.Name = "SelectSolidButton";
        this.SelectSolidButton.Size = new System.Drawing.Size(90, 23);
        this.SelectSolidButton.TabIndex = 2;
        this.SelectSolidButton.Text = "Pick Solid";
        this.SelectSolidButton.UseVisualStyleBackColor = true;
        this.SelectSolidButton.Click += new System.EventHandler(this.SelectSolidButton_Click);
        // 
        // SolidLabel
        // 
        this.SolidLabel.AutoSize = true;
        this.SolidLabel.Location = new System.Drawing.Point(112, 47);
        this.SolidLabel.Name = "SolidLabel";
        this.SolidLabel.Size = new System.Drawing.Size(47, 13);
        this.SolidLabel.TabIndex = 3;
        this.SolidLabel.Text = "No solid";
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(50, 80);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 4;
        this.OKButton.Text = "OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelBtn
        // 
        this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelBtn.Location = new System.Drawing.Point(131, 80);
        this.CancelBtn.Name = "CancelBtn";
        this.CancelBtn.Size = new System.Drawing.Size(75, 23);
        this.CancelBtn.TabIndex = 5;
        this.CancelBtn.Text = "Cancel";
        this.CancelBtn.UseVisualStyleBackColor = true;
        // 
        // DAddPart
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelBtn;
        this.ClientSize = new System.Drawing.Size(218, 115);
        this.Controls.Add(this.CancelBtn);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.SolidLabel);
        this.Controls.Add(this.SelectSolidButton);
        this.Controls.Add(this.NameTBox);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DAddPart";
        this.Text = "New Part";
        this.Load += new System.EventHandler(this.DAddPart_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
