/*
 * Hosts the simulator window, which runs a motion simulation through the shared explorer control.
 * It collects model data and stops if that fails, starts the dynamic solve, copies solver messages
 * into the read-only text box while the solver reports it is busy, and then collects the solved
 * frames. The settings button opens a separate settings dialog, the animation button plays the
 * collected frames on the solids, and the player button opens the Player.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

#endregion

namespace MotionAddon
{
public class DSimulator : System.Windows.Forms.Form
{
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.Button SimulationSettingButton;
    private System.Windows.Forms.Button PlayerButton;
    private System.Windows.Forms.Button StartSimulationButton;
    private System.Windows.Forms.TextBox SimulationMessageTextBox;
    private System.Windows.Forms.Button b_Animation;

    private System.ComponentModel.IContainer components = null;


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.progressBar1 = new System.Windows.Forms.ProgressBar();
        this.SimulationSettingButton = new System.Windows.Forms.Button();
        this.PlayerButton = new System.Windows.Forms.Button();
        this.StartSimulationButton = new System.Windows.Forms.Button();
        this.SimulationMessageTextBox = new System.Windows.Forms.TextBox();
        this.b_Animation = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // progressBar1
        // 
        this.progressBar1.Location = new System.Drawing.Point(12, 242);
        this.progressBar1.Name = "progressBar1";
        this.progressBar1.Size = new System.Drawing.Size(186, 23);
        this.progressBar1.TabIndex = 0;
        // 
        // SimulationSettingButton
        // 
        this.SimulationSettingButton.Location = new System.Drawing.Point(12, 166);
        this.SimulationSettingButton.Name = "SimulationSettingButton";
        this.SimulationSettingButton.Size = new System.Drawing.Size(85, 70);
        this.SimulationSettingButton.TabIndex = 2;
        this.SimulationSettingButton.Text = "Simulation Setting";
        this.SimulationSettingButton.UseVisualStyleBackColor = true;
        this.SimulationSettingButton.Click += new System.EventHandler(this.SimulationSettingButton_Click);
        // 
        // PlayerButton
        // 
        this.PlayerButton.Location = new System.Drawing.Point(113, 166);
        this.PlayerButton.Name = "PlayerButton";
        this.PlayerButton.Size = new System.Drawing.Size(85, 70);
        this.PlayerButton.TabIndex = 3;
        this.PlayerButton.Text = "Player";
        this.PlayerButton.UseVisualStyleBackColor = true;
        this.PlayerButton.Click += new System.EventHandler(this.PlayerButton_Click);
        // 
        // StartSimulationButton
        // 
        this.StartSimulationButton.Location = new System.Drawing.Point(12, 12);
        this.StartSimulationButton.Name = "StartSimulationButton";
        this.StartSimulationButton.Size = new System.Drawing.Size(85, 70);
        this.StartSimulationButton.TabIndex = 4;
        this.StartSimulationButton.Text = "Start Simulation";
        this.StartSimulationButton.UseVisualStyleBackColor = true;
        this.StartSimulationButton.Click += new System.EventHandler(this.StartSimulationButton_Click);
        // 
        // SimulationMessageTextBox
        // 
        this.SimulationMessageTextBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.SimulationMessageTextBox.Location = new System.Drawing.Point(219, 12);
        this.SimulationMessageTextBox.Multiline = true;
        this.SimulationMessageTextBox.Name = "SimulationMessageTextBox";
        this.SimulationMessageTextBox.ReadOnly = true;
        this.SimulationMessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.SimulationMessageTextBox.Size = new System.Drawing.Size(355, 253);
        this.SimulationMessageTextBox.TabIndex = 5;
        // 
        // b_Animation
        // 
        this.b_Animation.Location = new System.Drawing.Point(113, 12);
        this.b_Animation.Name = "b_Animation";
        this.b_Animation.Size = new System.Drawing.Size(85, 70);
        this.b_Animation.TabIndex = 6;
        this.b_Animation.Text = "Animation";
        this.b_Animation.UseVisualStyleBackColor = true;
        this.b_Animation.Click += new System.EventHandler(this.b_Animation_Click);
        // 
        // DSimulator
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(584, 277);
        this.Controls.Add(this.b_Animation);
        this.Controls.Add(this.SimulationMessageTextBox);
        this.Controls.Add(this.StartSimulationButton);
        this.Controls.Add(this.PlayerButton);
        this.Controls.Add(this.SimulationSettingButton);
        this.Controls.Add(this.progressBar1);
        this.Name = "DSimulator";
        this.Text = "Simulator";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion


    public DSimulator()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Taken from the static explorer instance when the form is built, so every button acts on the
    /// same explorer object that the palette shows.
    /// </summary>
    private ACMExplorer M_E = (ACMExplorer)(ACMInterface.aACMExplorer);

    private void StartSimulationButton_Click(object sender, System.EventArgs e)
    {
        M_E.StartSimulate();

        SimulationMessageTextBox.AppendText("Collecting Data..." + System.Environment.NewLine);
        // StartSimulate sets SimulationStatus, and on false the method returns before
        // StartDynamic.
        if (M_E.SimulationStatus)
            SimulationMessageTextBox.AppendText("Done Collecting Data..." + System.Environment.NewLine);
        else
        {
            SimulationMessageTextBox.AppendText("Failed..." + System.Environment.NewLine);
            return;
        }

        M_E.StartDynamic();

        // This loop runs inside the click handler, so the form handles no other input until
        // IsSimulating returns false; each pass appends whatever Messages returns.
        while (ACMExplorer.COMCADSM.IsSimulating())
        {
            SimulationMessageTextBox.AppendText(ACMExplorer.COMCADSM.Messages() +
                System.Environment.NewLine);
        }

        // "Process End..." is written only when testanimation returns true.
        if (M_E.testanimation())
            SimulationMessageTextBox.AppendText("Process End..." + System.Environment.NewLine);
    }

    private void SimulationSettingButton_Click(object sender, System.EventArgs e)
    {
        ACMMainClass.aACMInterface.CreateSimulationSettingDialog();
    }

    private void b_Animation_Click(object sender, System.EventArgs e)
    {
        M_E.testanimate();
    }

    private void PlayerButton_Click(object sender, System.EventArgs e)
    {
        ACMMainClass.aACMInterface.CreatePlayer();
    }
}
}
