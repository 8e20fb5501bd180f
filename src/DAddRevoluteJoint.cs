/*
 * Adds RevoluteZ joints between two markers. Each opening empties the name and refills the
 * Marker I and Marker J lists with every marker of the model (assembly markers first, then each
 * part's). Add makes a joint when the name and both markers are filled, and may be used several
 * times; OK closes.
 */
using System;
using System.Windows.Forms;

namespace MotionAddon
{
public class DAddRevoluteJoint : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox JointNameTBox;
    private System.Windows.Forms.ComboBox MarkerIComboBox;
    private System.Windows.Forms.ComboBox MarkerJComboBox;
    private System.Windows.Forms.Button AddButton;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelBtn;

    private System.ComponentModel.IContainer components = null;

    private ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);

    public DAddRevoluteJoint()
    {
        InitializeComponent();
    }

    // Load fires on every ShowDialog (the handle is remade each time), so this refills each opening.
    private void DAddRevoluteJoint_Load(object sender, EventArgs e)
    {
        JointNameTBox.Text = "";
        // Items and Text are both cleared because these combos keep typed text. Otherwise a choice
        // from an earlier opening would survive the refill.
        MarkerIComboBox.Items.Clear();
        MarkerJComboBox.Items.Clear();
        MarkerIComboBox.Text = "";
        MarkerJComboBox.Text = "";
        // The empty catch stops filling at the first exception, such as a missing assembly. The
        // dialog still opens, with whatever names were added before that point.
        try
        {
            foreach (ACMMarker aACMMarker in ACMExplorer.aACMAssembly.cACMMarker)
            {
                MarkerIComboBox.Items.Add(aACMMarker.Name);
                MarkerJComboBox.Items.Add(aACMMarker.Name);
            }
            foreach (ACMPart aACMPart in ACMExplorer.aACMAssembly.cACMPart)
            {
                foreach (ACMMarker aACMMarker in aACMPart.cACMMarker)
                {
                    MarkerIComboBox.Items.Add(aACMMarker.Name);
                    MarkerJComboBox.Items.Add(aACMMarker.Name);
                }
            }
        }
        catch
        {
        }
    }

    private void AddButton_Click(object sender, EventArgs e)
    {
        if (JointNameTBox.Text != "" && MarkerIComboBox.Text != "" && MarkerJComboBox.Text != "")
        {
            // The fields are not cleared afterwards, so pressing Add twice passes the same joint
            // name twice.
            M_E.AddACMJoint(JointNameTBox.Text, MarkerIComboBox.Text, MarkerJComboBox.Text, "RevoluteZ");
        }
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
        // OK only closes; a joint that was filled in but never added with Add is not created.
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
        this.JointNameTBox = new System.Windows.Forms.TextBox();
        this.MarkerIComboBox = new System.Windows.Forms.ComboBox();
        this.MarkerJComboBox = new System.Windows.Forms.ComboBox();
        this.AddButton = new System.Windows.Forms.Button();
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
        // JointNameTBox
        // 
        this.JointNameTBox.Location = new System.Drawing.Point(75, 12);
        this.JointNameTBox.Name = "JointNameTBox";
        this.JointNameTBox.Size = new System.Drawing.Size(160, 20);
        this.JointNameTBox.TabIndex = 1;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(12, 42);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(50, 13);
        this.label2.TabIndex = 2;
        this.label2.Text = "Marker I:";
        // 
        // MarkerIComboBox
        // 
        this.MarkerIComboBox.FormattingEnabled = true;
        this.MarkerIComboBox.Location = new System.Drawing.Point(75, 39);
        this.MarkerIComboBox.Name = "MarkerIComboBox";
        this.MarkerIComboBox.Size = new System.Drawing.Size(160, 21);
        this.MarkerIComboBox.TabIndex = 3;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 69);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(51, 13);
        this.label3.TabIndex = 4;
        this.label3.Text = "Marker J:";
        // 
        // MarkerJComboBox
        // 
        this.MarkerJComboBox.FormattingEnabled = true;
        this.MarkerJComboBox.Location = new System.Drawing.Point(75, 66);
        this.MarkerJComboBox.Name = "MarkerJComboBox";
        this.MarkerJComboBox.Size = new System.Drawing.Size(160, 21);
        this.MarkerJComboBox.TabIndex = 5;
        // 
        // AddButton
        // 
        this.AddButton.Location = new System.Drawing.Point(12, 101);
        this.AddButton.Name = "AddButton";
        this.AddButton.Size = new System.Drawing.Size(70, 23);
        this.AddButton.TabIndex = 6;
        this.AddButton.Text = "Add";
        this.AddButton.UseVisualStyleBackColor = true;
        this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(88, 101);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(70, 23);
        this.OKButton.TabIndex = 7;
        this.OKButton.Text = "OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelBtn
        // 
        this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelBtn.Location = new System.Drawing.Point(165, 101);
        this.CancelBtn.Name = "CancelBtn";
        this.CancelBtn.Size = new System.Drawing.Size(70, 23);
        this.CancelBtn.TabIndex = 8;
        this.CancelBtn.Text = "Cancel";
        this.CancelBtn.UseVisualStyleBackColor = true;
        // 
        // DAddRevoluteJoint
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelBtn;
        this.ClientSize = new System.Drawing.Size(247, 136);
        this.Controls.Add(this.CancelBtn);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.AddButton);
        this.Controls.Add(this.MarkerJComboBox);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.MarkerIComboBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.JointNameTBox);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DAddRevoluteJoint";
        this.Text = "Add Revolute Joint";
        this.Load += new System.EventHandler(this.DAddRevoluteJoint_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
