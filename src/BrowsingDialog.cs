/*
 * Defines a form that has only its designer-set size and title, with no controls or handlers, so
 * showing it displays a blank 292 by 266 client area.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MotionAddon
{
public class BrowsingDialog : Form
{
	public BrowsingDialog()
    {
        InitializeComponent();
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only on an explicit Dispose call, not from the
        // finalizer.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // BrowsingDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(292, 266);
        this.Name = "BrowsingDialog";
        this.Text = "BrowsingDialog";
        this.ResumeLayout(false);

    }
    #endregion
}
}
