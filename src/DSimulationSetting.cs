/*
 * Edits the simulation settings: start and end time, output step Hout, smallest and largest step
 * Hmin and Hmax, and error tolerance. Each opening shows the assembly's current settings, or the
 * defaults 0, 1, 0.01, 1e-9, 1 and 1e-6 while none are set; OK stores them through the explorer
 * and stores nothing if a field is not a number.
 */
using System;
using System.Windows.Forms;

namespace MotionAddon
{
public class DSimulationSetting : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox TstartTBox;
    private System.Windows.Forms.TextBox TendTBox;
    private System.Windows.Forms.TextBox HoutTBox;
    private System.Windows.Forms.TextBox HminTBox;
    private System.Windows.Forms.TextBox HmaxTBox;
    private System.Windows.Forms.TextBox ErrorToleranceTBox;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button CancelBtn;

    private System.ComponentModel.IContainer components = null;

    private ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);

    public DSimulationSetting()
    {
        InitializeComponent();
    }

    // Load fires on every ShowDialog (the handle is remade each time), so this re-reads each opening.
    private void DSimulationSetting_Load(object sender, EventArgs e)
    {
        // The null-conditional covers both a missing assembly and a missing simulation. Either way
        // the defaults below are shown.
        ACMSimulation aACMSimulation = ACMExplorer.aACMAssembly?.aACMSimulation;
        if (aACMSimulation == null)
        {
            // This default object only fills the boxes and is never attached to the assembly, so
            // Cancel leaves no simulation set.
            aACMSimulation = new ACMSimulation();
            aACMSimulation.Tstart = 0;
            aACMSimulation.Tend = 1;
            aACMSimulation.Hout = 0.01;
            aACMSimulation.Hmin = 1e-9;
            aACMSimulation.Hmax = 1;
            aACMSimulation.ErrorTolerance = 1e-6;
        }
        // "R" round-trips, so fields left as shown store back the same values. For example, 1e-9
        // shows as "1E-09", and TryParse reads that back exactly.
        TstartTBox.Text = aACMSimulation.Tstart.ToString("R");
        TendTBox.Text = aACMSimulation.Tend.ToString("R");
        HoutTBox.Text = aACMSimulation.Hout.ToString("R");
        HminTBox.Text = aACMSimulation.Hmin.ToString("R");
        HmaxTBox.Text = aACMSimulation.Hmax.ToString("R");
        ErrorToleranceTBox.Text = aACMSimulation.ErrorTolerance.ToString("R");
    }

    private void OKButton_Click(object sender, EventArgs e)
    {
        double Tstart, Tend, Hout, Hmin, Hmax, ErrorTolerance;
        // The && chain stops at the first field that fails, and the dialog then stays open with
        // nothing stored. There are no range checks, so a Tstart above Tend or an Hmin above Hmax
        // is passed on as typed.
        if (double.TryParse(TstartTBox.Text, out Tstart) && double.TryParse(TendTBox.Text, out Tend)
            && double.TryParse(HoutTBox.Text, out Hout) && double.TryParse(HminTBox.Text, out Hmin)
            && double.TryParse(HmaxTBox.Text, out Hmax)
            && double.TryParse(ErrorToleranceTBox.Text, out ErrorTolerance))
        {
            // All six values are handed over together in one call.
            M_E.AddACMSimulation(Tstart, Tend, Hout, Hmin, Hmax, ErrorTolerance);
            // Reached only when every field parsed, so a failed parse never closes the dialog.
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
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.TstartTBox = new System.Windows.Forms.TextBox();
        this.TendTBox = new System.Windows.Forms.TextBox();
        this.HoutTBox = new System.Windows.Forms.TextBox();
        this.HminTBox = new System.Windows.Forms.TextBox();
        this.HmaxTBox = new System.Windows.Forms.TextBox();
        this.ErrorToleranceTBox = new System.Windows.Forms.TextBox();
        this.OKButton = new System.Windows.Forms.Button();
        this.CancelBtn = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(12, 15);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(46, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Tstart:";
        // 
        // TstartTBox
        // 
        this.TstartTBox.Location = new System.Drawing.Point(106, 12);
        this.TstartTBox.Name = "TstartTBox";
        this.TstartTBox.Size = new System.Drawing.Size(100, 20);
        this.TstartTBox.TabIndex = 1;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(12, 41);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(34, 13);
        this.label2.TabIndex = 2;
        this.label2.Text = "Tend:";
        // 
        // TendTBox
        // 
        this.TendTBox.Location = new System.Drawing.Point(106, 38);
        this.TendTBox.Name = "TendTBox";
        this.TendTBox.Size = new System.Drawing.Size(100, 20);
        this.TendTBox.TabIndex = 3;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 67);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(34, 13);
        this.label3.TabIndex = 4;
        this.label3.Text = "Hout:";
        // 
        // HoutTBox
        // 
        this.HoutTBox.Location = new System.Drawing.Point(106, 64);
        this.HoutTBox.Name = "HoutTBox";
        this.HoutTBox.Size = new System.Drawing.Size(100, 20);
        this.HoutTBox.TabIndex = 5;
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(12, 93);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(34, 13);
        this.label4.TabIndex = 6;
        this.label4.Text = "Hmin:";
        // 
        // HminTBox
        // 
        this.HminTBox.Location = new System.Drawing.Point(106, 90);
        this.HminTBox.Name = "HminTBox";
        this.HminTBox.Size = new System.Drawing.Size(100, 20);
        this.HminTBox.TabIndex = 7;
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(12, 119);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(34, 13);
        this.label5.TabIndex = 8;
        this.label5.Text = "Hmax:";
        // 
        // HmaxTBox
        // 
        this.HmaxTBox.Location = new System.Drawing.Point(106, 116);
        this.HmaxTBox.Name = "HmaxTBox";
        this.HmaxTBox.Size = new System.Drawing.Size(100, 20);
        this.HmaxTBox.TabIndex = 9;
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(12, 145);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(83, 13);
        this.label6.TabIndex = 10;
        this.label6.Text = "Error tolerance:";
        // 
        // ErrorToleranceTBox
        // 
        this.ErrorToleranceTBox.Location = new System.Drawing.Point(106, 142);
        this.ErrorToleranceTBox.Name = "ErrorToleranceTBox";
        this.ErrorToleranceTBox.Size = new System.Drawing.Size(100, 20);
        this.ErrorToleranceTBox.TabIndex = 11;
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(50, 170);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 12;
        this.OKButton.Text = "OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
        // 
        // CancelBtn
        // 
        this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelBtn.Location = new System.Drawing.Point(131, 170);
        this.CancelBtn.Name = "CancelBtn";
        this.CancelBtn.Size = new System.Drawing.Size(75, 23);
        this.CancelBtn.TabIndex = 13;
        this.CancelBtn.Text = "Cancel";
        this.CancelBtn.UseVisualStyleBackColor = true;
        // 
        // DSimulationSetting
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelBtn;
        this.ClientSize = new System.Drawing.Size(218, 205);
        this.Controls.Add(this.CancelBtn);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.ErrorToleranceTBox);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.HmaxTBox);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.HminTBox);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.HoutTBox);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.TendTBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.TstartTBox);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = "DSimulationSetting";
        this.Text = "Simulation Setting";
        this.Load += new System.EventHandler(this.DSimulationSetting_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
