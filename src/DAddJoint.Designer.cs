namespace MotionAddon
{
    partial class DAddJoint
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MarkerlistBox = new System.Windows.Forms.ListBox();
            this.MarkerIComboBox = new System.Windows.Forms.ComboBox();
            this.MarkerJComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.AddButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.JointNameTBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.MarkerListMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markerIMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markerJMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CB_JointType = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.MarkerListMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // MarkerlistBox
            // 
            this.MarkerlistBox.FormattingEnabled = true;
            this.MarkerlistBox.Location = new System.Drawing.Point(20, 19);
            this.MarkerlistBox.Name = "MarkerlistBox";
            this.MarkerlistBox.ScrollAlwaysVisible = true;
            this.MarkerlistBox.Size = new System.Drawing.Size(164, 186);
            this.MarkerlistBox.TabIndex = 0;
            this.MarkerlistBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MarkerlistBox_MouseUp);
            // 
            // MarkerIComboBox
            // 
            this.MarkerIComboBox.FormattingEnabled = true;
            this.MarkerIComboBox.Location = new System.Drawing.Point(37, 19);
            this.MarkerIComboBox.Name = "MarkerIComboBox";
            this.MarkerIComboBox.Size = new System.Drawing.Size(121, 21);
            this.MarkerIComboBox.TabIndex = 1;
            // 
            // MarkerJComboBox
            // 
            this.MarkerJComboBox.FormattingEnabled = true;
            this.MarkerJComboBox.Location = new System.Drawing.Point(37, 19);
            this.MarkerJComboBox.Name = "MarkerJComboBox";
            this.MarkerJComboBox.Size = new System.Drawing.Size(121, 21);
            this.MarkerJComboBox.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.MarkerlistBox);
            this.groupBox1.Location = new System.Drawing.Point(12, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(207, 215);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Markers";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.MarkerIComboBox);
            this.groupBox2.Location = new System.Drawing.Point(231, 17);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(197, 57);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Marker I";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.MarkerJComboBox);
            this.groupBox3.Location = new System.Drawing.Point(231, 80);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(197, 55);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Marker J";
            // 
            // AddButton
            // 
            this.AddButton.Location = new System.Drawing.Point(23, 57);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(75, 23);
            this.AddButton.TabIndex = 6;
            this.AddButton.Text = "Add";
            this.AddButton.UseVisualStyleBackColor = true;
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(104, 57);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 7;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // JointNameTBox
            // 
            this.JointNameTBox.Location = new System.Drawing.Point(73, 22);
            this.JointNameTBox.Name = "JointNameTBox";
            this.JointNameTBox.Size = new System.Drawing.Size(100, 20);
            this.JointNameTBox.TabIndex = 9;
            this.JointNameTBox.Text = "Enter a name";
            this.JointNameTBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Name:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.JointNameTBox);
            this.groupBox4.Controls.Add(this.OKButton);
            this.groupBox4.Controls.Add(this.AddButton);
            this.groupBox4.Location = new System.Drawing.Point(231, 194);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(197, 91);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Joint";
            // 
            // MarkerListMenu
            // 
            this.MarkerListMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsMenuItem});
            this.MarkerListMenu.Name = "MarkerListMenu";
            this.MarkerListMenu.Size = new System.Drawing.Size(105, 26);
            // 
            // setAsMenuItem
            // 
            this.setAsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markerIMenuItem,
            this.markerJMenuItem});
            this.setAsMenuItem.Name = "setAsMenuItem";
            this.setAsMenuItem.Size = new System.Drawing.Size(104, 22);
            this.setAsMenuItem.Text = "Set as";
            // 
            // markerIMenuItem
            // 
            this.markerIMenuItem.Name = "markerIMenuItem";
            this.markerIMenuItem.Size = new System.Drawing.Size(115, 22);
            this.markerIMenuItem.Text = "Marker I";
            this.markerIMenuItem.Click += new System.EventHandler(this.markerIMenuItem_Click);
            // 
            // markerJMenuItem
            // 
            this.markerJMenuItem.Name = "markerJMenuItem";
            this.markerJMenuItem.Size = new System.Drawing.Size(115, 22);
            this.markerJMenuItem.Text = "Marker J";
            this.markerJMenuItem.Click += new System.EventHandler(this.markerJMenuItem_Click);
            // 
            // CB_JointType
            // 
            this.CB_JointType.FormattingEnabled = true;
            this.CB_JointType.Location = new System.Drawing.Point(268, 157);
            this.CB_JointType.Name = "CB_JointType";
            this.CB_JointType.Size = new System.Drawing.Size(121, 21);
            this.CB_JointType.TabIndex = 6;
            // 
            // DAddJoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 350);
            this.Controls.Add(this.CB_JointType);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DAddJoint";
            this.Text = "Add Joint";
            this.Load += new System.EventHandler(this.AddJointDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.MarkerListMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListBox MarkerlistBox;
        private System.Windows.Forms.ComboBox MarkerIComboBox;
        private System.Windows.Forms.ComboBox MarkerJComboBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button AddButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.TextBox JointNameTBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ContextMenuStrip MarkerListMenu;
        private System.Windows.Forms.ToolStripMenuItem setAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markerIMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markerJMenuItem;
        private System.Windows.Forms.ComboBox CB_JointType;
    }
}
