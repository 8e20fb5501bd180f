/*
 * Stand-in for the CAD host's application services (not the host itself): the one open drawing,
 * dialogs shown as plain Windows Forms, the few system variables the plug-in reads, the
 * right-click menu extensions and the partial menus, which the host's main window shows.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static DialogResult ShowModalDialog(Form formToShow) { return formToShow.ShowDialog(); }

        public static void ShowModelessDialog(Form formToShow) { formToShow.Show(); }

        public static object GetSystemVariable(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "MENUNAME": return "acad";
                case "VIEWDIR": return new Point3d(0, 0, 1);
                default: return null;
            }
        }

        /// <summary>Lists the partial menu file in the main customization file (MENUNAME) and shows its menus.</summary>
        public static void LoadPartialMenu(string partialMenuFile)
        {
            var mainFile = GetSystemVariable("MENUNAME") + ".cuix";
            var main = new CustomizationSection(mainFile);
            if (!main.PartialCuiFiles.Contains(partialMenuFile))
            {
                main.PartialCuiFiles.Add(partialMenuFile);
                main.SaveAs(mainFile);
            }
            Host.ShowMenus(partialMenuFile);
        }

        public static void AddDefaultContextMenuExtension(ContextMenuExtension extension)
        {
            var menu = new ToolStripMenuItem(extension.Title);
            foreach (var item in extension.MenuItems)
                menu.DropDownItems.Add(item.Text, null, (s, e) => item.OnClick());
            Host.MainWindow.ContextMenuStrip.Items.Add(menu);
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; internal set; }
    }

    public class Document
    {
        internal Document(string name)
        {
            Name = name;
            Database = new Database();
            Editor = new Editor(Database);
        }

        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager { get { return Database.TransactionManager; } }

        public DocumentLock LockDocument() { return new DocumentLock(); }
    }

    /// <summary>Nothing to hold: the drawing keeps itself consistent with its own lock.</summary>
    public class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }
}
