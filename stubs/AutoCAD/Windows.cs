/*
 * Stand-in for the CAD host's palette and menu types (not the host itself): a palette set is a
 * tool window that shows the control it is given and hides when the user closes it; a
 * context-menu extension is a titled list of items that the host's main window offers on
 * right-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    public enum DockSides { None, Top }

    public class PaletteSet
    {
        private readonly Form window;

        public PaletteSet(string name)
        {
            window = new Form { Text = name, FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false };
            window.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; window.Hide(); } };
        }

        public Size Size { get { return window.Size; } set { window.Size = value; } }
        public Size MinimumSize { get { return window.MinimumSize; } set { window.MinimumSize = value; } }
        public bool Visible { get { return window.Visible; } set { window.Visible = value; } }
        public DockSides Dock { get; set; }

        public void Add(string name, Control control)
        {
            control.Dock = DockStyle.Fill;
            window.Controls.Add(control);
        }
    }

    public class ContextMenuExtension
    {
        public string Title { get; set; }
        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();
    }

    public class MenuItem
    {
        public MenuItem(string value) { Text = value; }

        internal string Text { get; }
        public event EventHandler Click;

        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }
}
