/*
 * Startup dialog where the user chooses whether the add-on is registered to load at startup and
 * whether the dialog appears again. On OK it writes those choices to the shared
 * ACMMainClass.aACMRegistration object and closes. The two radio buttons are kept mutually
 * exclusive by their click handlers, and LoadACM starts checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;

namespace MotionAddon
{
	public class DACMRegistration : System.Windows.Forms.Form
	{
        private System.Windows.Forms.CheckBox ShowNextTime;
        private System.Windows.Forms.Button OKButton;
        private RadioButton LoadACM;
        private RadioButton NoLoadACM;
        private GroupBox groupBox1;

		// <summary>
		// Required designer variable.
		// </summary>
		private System.ComponentModel.IContainer components = null;

		public  DACMRegistration()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}


		private void OKButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// LoadOption stores the inverse of the check box as a string: checked gives
				// "false" and unchecked gives "true".
				if (ShowNextTime.Checked )
				{
					ACMMainClass.aACMRegistration.LoadOption = "false";
				}
				else
				{
					ACMMainClass.aACMRegistration.LoadOption = "true";
				}

                if (LoadACM.Checked)
                {
                    // Registers only when not already registered. LoadOption is then written again
                    // with the same inverted mapping after RegisterACM returns.
                    if (!ACMMainClass.aACMRegistration.ACMRegistered())
                    {
                        ACMMainClass.aACMRegistration.RegisterACM();
                        ACMMainClass.aACMRegistration.LoadOption = ShowNextTime.Checked ? "false" : "true";
                    }
                }  
                // The two checks are separate ifs. Because the click handlers keep only one radio
                // checked at a time, at most one branch acts.
                if (NoLoadACM.Checked)
                {
                    if (ACMMainClass.aACMRegistration.ACMRegistered())
                        ACMMainClass.aACMRegistration.UnRegisterACM();
                }
    
            }
			catch
			{
			}
			// Sits after the try/catch, so the dialog closes even when a registration call throws.
			this.Close();
		}

        /// <summary>
        /// Clicking forces this button on and the other off, which keeps the pair exclusive.
        /// </summary>
        private void LoadACM_Click(object sender, EventArgs e)
        {
            if (LoadACM.Checked == false)
            {
                LoadACM.Checked = true;
                NoLoadACM.Checked = false;
            }
        }

        private void NoLoadACM_Click(object sender, EventArgs e)
        {
            if (NoLoadACM.Checked == false)
            {
                NoLoadACM.Checked = true;
                LoadACM.Checked = false;
            }
        }

		#region Windows Form Designer generated code
		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            this.ShowNextTime = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.LoadACM = new System.Windows.Forms.RadioButton();
            this.NoLoadACM = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // ShowNextTime
            // 
            this.ShowNextTime.AutoSize = true;
            this.ShowNextTime.Location = new System.Drawing.Point(12, 112);
            this.ShowNextTime.Name = "ShowNextTime";
            this.ShowNextTime.Size = new System.Drawing.Size(150, 17);
            this.ShowNextTime.TabIndex = 3;
            this.ShowNextTime.Text = "Do not show this next time";
            this.ShowNextTime.UseVisualStyleBackColor = true;
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(200, 108);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 4;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // LoadACM
            // 
            this.LoadACM.AutoSize = true;
            this.LoadACM.Checked = true;
            this.LoadACM.Location = new System.Drawing.Point(113, 28);
            this.LoadACM.Name = "LoadACM";
            this.LoadACM.Size = new System.Drawing.Size(162, 17);
            this.LoadACM.TabIndex = 7;
            this.LoadACM.TabStop = true;
            this.LoadACM.Text = "Load ACADMotion at Startup";
            this.LoadACM.UseVisualStyleBackColor = true;
            this.LoadACM.Click += new System.EventHandler(this.LoadACM_Click);
            // 
            // NoLoadACM
            // 
            this.NoLoadACM.AutoSize = true;
            this.NoLoadACM.Location = new System.Drawing.Point(113, 51);
            this.NoLoadACM.Name = "NoLoadACM";
            this.NoLoadACM.Size = new System.Drawing.Size(144, 17);
            this.NoLoadACM.TabIndex = 8;
            this.NoLoadACM.Text = "Do not load ACADMotion";
            this.NoLoadACM.UseVisualStyleBackColor = true;
            this.NoLoadACM.Click += new System.EventHandler(this.NoLoadACM_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(94, 94);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // DACMRegistration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(296, 150);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.NoLoadACM);
            this.Controls.Add(this.LoadACM);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.ShowNextTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DACMRegistration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ACAD Motion Startup";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
