namespace MotionAddon
{
    partial class ACMExplorer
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ACMTreeView = new System.Windows.Forms.TreeView();
            this.Setting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExplorerMenu = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MProjectNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MOpenFile = new System.Windows.Forms.ToolStripMenuItem();
            this.existingProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MPartInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.MNewPartInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.existingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MJointInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_Fixed = new System.Windows.Forms.ToolStripMenuItem();
            this.MI_RevoluteZ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MSimulatorTools = new System.Windows.Forms.ToolStripMenuItem();
            this.PartMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.markerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.prescribedMotionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sketchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SimulationButton = new System.Windows.Forms.Button();
            this.MarkerMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.positionAngleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.AssemblyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ASMmarkerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MOptionsTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.Setting.SuspendLayout();
            this.ExplorerMenu.SuspendLayout();
            this.PartMenu.SuspendLayout();
            this.MarkerMenu.SuspendLayout();
            this.AssemblyMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ACMTreeView
            // 
            this.ACMTreeView.HideSelection = false;
            this.ACMTreeView.Location = new System.Drawing.Point(15, 40);
            this.ACMTreeView.Name = "ACMTreeView";
            this.ACMTreeView.Size = new System.Drawing.Size(150, 330);
            this.ACMTreeView.TabIndex = 0;
            this.ACMTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ACMTreeView_MouseClick);
            this.ACMTreeView.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.ACMTreeView_NodeMouseHover);
            this.ACMTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ACMTreeView_NodeMouseClick);
            this.ACMTreeView.MouseLeave += new System.EventHandler(this.ACMTreeView_MouseLeave);
            // 
            // Setting
            // 
            this.Setting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem});
            this.Setting.Name = "Edit";
            this.Setting.Size = new System.Drawing.Size(93, 26);
            this.Setting.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Setting_MouseClick);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // ExplorerMenu
            // 
            this.ExplorerMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.editMenuItem,
            this.insertMenuItem,
            this.toolMenuItem});
            this.ExplorerMenu.Location = new System.Drawing.Point(0, 0);
            this.ExplorerMenu.Name = "ExplorerMenu";
            this.ExplorerMenu.Size = new System.Drawing.Size(180, 24);
            this.ExplorerMenu.TabIndex = 1;
            this.ExplorerMenu.Text = "ExplorerMenu";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MNewFile,
            this.MOpenFile});
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileMenuItem.Text = "File";
            // 
            // MNewFile
            // 
            this.MNewFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MProjectNewFile});
            this.MNewFile.Name = "MNewFile";
            this.MNewFile.Size = new System.Drawing.Size(152, 22);
            this.MNewFile.Text = "New";
            // 
            // MProjectNewFile
            // 
            this.MProjectNewFile.Name = "MProjectNewFile";
            this.MProjectNewFile.Size = new System.Drawing.Size(152, 22);
            this.MProjectNewFile.Text = "Project";
            this.MProjectNewFile.Click += new System.EventHandler(this.NewProject_Click);
            // 
            // MOpenFile
            // 
            this.MOpenFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.existingProjectToolStripMenuItem});
            this.MOpenFile.Name = "MOpenFile";
            this.MOpenFile.Size = new System.Drawing.Size(152, 22);
            this.MOpenFile.Text = "Open";
            // 
            // existingProjectToolStripMenuItem
            // 
            this.existingProjectToolStripMenuItem.Name = "existingProjectToolStripMenuItem";
            this.existingProjectToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.existingProjectToolStripMenuItem.Text = "Existing Project";
            // 
            // editMenuItem
            // 
            this.editMenuItem.Name = "editMenuItem";
            this.editMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editMenuItem.Text = "Edit";
            // 
            // insertMenuItem
            // 
            this.insertMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MPartInsert,
            this.MJointInsert});
            this.insertMenuItem.Name = "insertMenuItem";
            this.insertMenuItem.Size = new System.Drawing.Size(48, 20);
            this.insertMenuItem.Text = "Insert";
            // 
            // MPartInsert
            // 
            this.MPartInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MNewPartInsert,
            this.existingToolStripMenuItem});
            this.MPartInsert.Name = "MPartInsert";
            this.MPartInsert.Size = new System.Drawing.Size(152, 22);
            this.MPartInsert.Text = "Part";
            // 
            // MNewPartInsert
            // 
            this.MNewPartInsert.Name = "MNewPartInsert";
            this.MNewPartInsert.Size = new System.Drawing.Size(152, 22);
            this.MNewPartInsert.Text = "New";
            this.MNewPartInsert.Click += new System.EventHandler(this.NewPart_Click);
            // 
            // existingToolStripMenuItem
            // 
            this.existingToolStripMenuItem.Name = "existingToolStripMenuItem";
            this.existingToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.existingToolStripMenuItem.Text = "Open";
            // 
            // MJointInsert
            // 
            this.MJointInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MI_Fixed,
            this.MI_RevoluteZ});
            this.MJointInsert.Name = "MJointInsert";
            this.MJointInsert.Size = new System.Drawing.Size(152, 22);
            this.MJointInsert.Text = "Joint";
            this.MJointInsert.Click += new System.EventHandler(this.jointToolStripMenuItem_Click);
            // 
            // MI_Fixed
            // 
            this.MI_Fixed.Name = "MI_Fixed";
            this.MI_Fixed.Size = new System.Drawing.Size(152, 22);
            this.MI_Fixed.Text = "Fixed";
            this.MI_Fixed.Click += new System.EventHandler(this.MI_Fixed_Click);
            // 
            // MI_RevoluteZ
            // 
            this.MI_RevoluteZ.Name = "MI_RevoluteZ";
            this.MI_RevoluteZ.Size = new System.Drawing.Size(152, 22);
            this.MI_RevoluteZ.Text = "RevoluteZ";
            this.MI_RevoluteZ.Click += new System.EventHandler(this.revoluteJointToolStripMenuItem_Click);
            // 
            // toolMenuItem
            // 
            this.toolMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MSimulatorTools,
            this.toolStripMenuItem1,
            this.MOptionsTools});
            this.toolMenuItem.Name = "toolMenuItem";
            this.toolMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolMenuItem.Text = "Tools";
            // 
            // MSimulatorTools
            // 
            this.MSimulatorTools.Name = "MSimulatorTools";
            this.MSimulatorTools.Size = new System.Drawing.Size(152, 22);
            this.MSimulatorTools.Text = "Simulator";
            this.MSimulatorTools.Click += new System.EventHandler(this.Simulator_Click);
            // 
            // PartMenu
            // 
            this.PartMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertToolStripMenuItem1,
            this.toolStripSeparator1,
            this.prescribedMotionToolStripMenuItem,
            this.sketchToolStripMenuItem});
            this.PartMenu.Name = "Motion";
            this.PartMenu.Size = new System.Drawing.Size(160, 76);
            // 
            // insertToolStripMenuItem1
            // 
            this.insertToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markerToolStripMenuItem});
            this.insertToolStripMenuItem1.Name = "insertToolStripMenuItem1";
            this.insertToolStripMenuItem1.Size = new System.Drawing.Size(159, 22);
            this.insertToolStripMenuItem1.Text = "Insert";
            // 
            // markerToolStripMenuItem
            // 
            this.markerToolStripMenuItem.Name = "markerToolStripMenuItem";
            this.markerToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.markerToolStripMenuItem.Text = "Marker";
            this.markerToolStripMenuItem.Click += new System.EventHandler(this.NewMarker_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
            // 
            // prescribedMotionToolStripMenuItem
            // 
            this.prescribedMotionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotationToolStripMenuItem});
            this.prescribedMotionToolStripMenuItem.Name = "prescribedMotionToolStripMenuItem";
            this.prescribedMotionToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.prescribedMotionToolStripMenuItem.Text = "Prescribed Motion";
            // 
            // rotationToolStripMenuItem
            // 
            this.rotationToolStripMenuItem.Name = "rotationToolStripMenuItem";
            this.rotationToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.rotationToolStripMenuItem.Text = "Rotation";
            this.rotationToolStripMenuItem.Click += new System.EventHandler(this.rotationToolStripMenuItem_Click);
            // 
            // sketchToolStripMenuItem
            // 
            this.sketchToolStripMenuItem.Name = "sketchToolStripMenuItem";
            this.sketchToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.sketchToolStripMenuItem.Text = "Sketch";
            this.sketchToolStripMenuItem.Click += new System.EventHandler(this.sketchToolStripMenuItem_Click);
            // 
            // SimulationButton
            // 
            this.SimulationButton.Location = new System.Drawing.Point(15, 376);
            this.SimulationButton.Name = "SimulationButton";
            this.SimulationButton.Size = new System.Drawing.Size(67, 56);
            this.SimulationButton.TabIndex = 2;
            this.SimulationButton.Text = "Simulation";
            this.SimulationButton.UseVisualStyleBackColor = true;
            this.SimulationButton.Click += new System.EventHandler(this.Simulator_Click);
            // 
            // MarkerMenu
            // 
            this.MarkerMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.positionAngleMenuItem,
            this.editToolStripMenuItem1});
            this.MarkerMenu.Name = "MarkerMenu";
            this.MarkerMenu.Size = new System.Drawing.Size(143, 48);
            // 
            // positionAngleMenuItem
            // 
            this.positionAngleMenuItem.Name = "positionAngleMenuItem";
            this.positionAngleMenuItem.Size = new System.Drawing.Size(142, 22);
            this.positionAngleMenuItem.Text = "Position/Angle";
            this.positionAngleMenuItem.Click += new System.EventHandler(this.positionAngleMenuItem_Click);
            // 
            // editToolStripMenuItem1
            // 
            this.editToolStripMenuItem1.Name = "editToolStripMenuItem1";
            this.editToolStripMenuItem1.Size = new System.Drawing.Size(142, 22);
            this.editToolStripMenuItem1.Text = "Edit";
            // 
            // AssemblyMenu
            // 
            this.AssemblyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertToolStripMenuItem});
            this.AssemblyMenu.Name = "AssemblyMenu";
            this.AssemblyMenu.Size = new System.Drawing.Size(104, 26);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ASMmarkerMenuItem});
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.insertToolStripMenuItem.Text = "Insert";
            // 
            // ASMmarkerMenuItem
            // 
            this.ASMmarkerMenuItem.Name = "ASMmarkerMenuItem";
            this.ASMmarkerMenuItem.Size = new System.Drawing.Size(107, 22);
            this.ASMmarkerMenuItem.Text = "Marker";
            this.ASMmarkerMenuItem.Click += new System.EventHandler(this.ASMmarkerMenuItem_Click);
            // 
            // MOptionsTools
            // 
            this.MOptionsTools.Name = "MOptionsTools";
            this.MOptionsTools.Size = new System.Drawing.Size(152, 22);
            this.MOptionsTools.Text = "Options";
            this.MOptionsTools.Click += new System.EventHandler(this.MOptionsTools_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // ACMExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ExplorerMenu);
            this.Controls.Add(this.ACMTreeView);
            this.Controls.Add(this.SimulationButton);
            this.MinimumSize = new System.Drawing.Size(180, 450);
            this.Name = "ACMExplorer";
            this.Size = new System.Drawing.Size(180, 500);
            this.Setting.ResumeLayout(false);
            this.ExplorerMenu.ResumeLayout(false);
            this.ExplorerMenu.PerformLayout();
            this.PartMenu.ResumeLayout(false);
            this.MarkerMenu.ResumeLayout(false);
            this.AssemblyMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView ACMTreeView;
        private System.Windows.Forms.ContextMenuStrip Setting;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.MenuStrip ExplorerMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MNewFile;
        private System.Windows.Forms.ToolStripMenuItem MOpenFile;
        private System.Windows.Forms.ContextMenuStrip PartMenu;
        private System.Windows.Forms.ToolStripMenuItem prescribedMotionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sketchToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem markerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MProjectNewFile;
        private System.Windows.Forms.ToolStripMenuItem insertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MPartInsert;
        private System.Windows.Forms.ToolStripMenuItem existingProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MNewPartInsert;
        private System.Windows.Forms.ToolStripMenuItem existingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.Button SimulationButton;
        private System.Windows.Forms.ToolStripMenuItem toolMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MSimulatorTools;
        private System.Windows.Forms.ToolStripMenuItem MJointInsert;
        private System.Windows.Forms.ContextMenuStrip MarkerMenu;
        private System.Windows.Forms.ToolStripMenuItem positionAngleMenuItem;
        private System.Windows.Forms.ContextMenuStrip AssemblyMenu;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ASMmarkerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MI_Fixed;
        private System.Windows.Forms.ToolStripMenuItem MI_RevoluteZ;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MOptionsTools;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
