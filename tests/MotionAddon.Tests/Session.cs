using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MotionAddon.Tests
{
    /// <summary>All tests share one host session: one drawing, one plug-in, as the program runs them.</summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<Session>
    {
    }

    /// <summary>
    /// The host stand-in with the plug-in loaded, as AutoCAD.exe starts it, on a UI thread of its
    /// own. Tests click through the forms' own controls and type at the host's command line.
    /// </summary>
    public class Session
    {
        public static readonly StringWriter Output = new StringWriter();
        public static readonly string Scratch = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public Session()
        {
            // test.runsettings gives the tests a scratch HOME: the registry and the menu file start empty there.
            Assert.EndsWith("motionaddon-tests-home", Scratch);
            if (Directory.Exists(Scratch)) Directory.Delete(Scratch, true);
            Directory.CreateDirectory(Scratch);
            Directory.SetCurrentDirectory(Scratch);
            Console.SetOut(TextWriter.Synchronized(Output));
            var ready = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                Host.Open();
                Host.MainWindow.Shown += (s, e) => ready.Set();
                System.Windows.Forms.Application.Run(Host.MainWindow);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.Wait();
            // First load: the add-in registers itself and shows its startup dialog.
            Modal<DACMRegistration>(() => Host.Load(typeof(ACMExplorer).Assembly.Location), d => Click(d, "OKButton"));
        }

        public static ACMExplorer Explorer { get { return (ACMExplorer)ACMInterface.aACMExplorer; } }
        public static TreeView Tree { get { return Field<TreeView>(Explorer, "ACMTreeView"); } }
        public static Database Db { get { return AcApplication.DocumentManager.MdiActiveDocument.Database; } }

        /// <summary>What the program printed while the action ran.</summary>
        public static string Said(Action action)
        {
            int from = Output.ToString().Length;
            action();
            return Output.ToString().Substring(from);
        }

        public static void Ui(Action action) { Host.MainWindow.Invoke(action); }

        public static T Ui<T>(Func<T> function) { return (T)Host.MainWindow.Invoke(function); }

        /// <summary>Runs a typed command, with the lines its prompts take.</summary>
        public static void Command(string command, params string[] input)
        {
            foreach (var line in input) Host.Type(line);
            Ui(() => Host.Execute(command));
        }

        /// <summary>Runs open, which shows a modal T, and acts in the dialog while it is shown.</summary>
        public static void Modal<T>(Action open, Action<T> inside, params string[] input) where T : Form
        {
            Exception failed = null;
            bool shown = false;
            Ui(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 20 };
                timer.Tick += (s, e) =>
                {
                    var form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (form == null) return;
                    timer.Stop();
                    shown = true;
                    try { inside(form); }
                    catch (Exception x) { failed = x; form.Close(); }
                };
                timer.Start();
                foreach (var line in input) Host.Type(line);
                try { open(); }
                finally { timer.Dispose(); }
            });
            if (failed != null) throw new Exception("In " + typeof(T).Name + ": " + failed.Message, failed);
            Assert.True(shown, typeof(T).Name + " was not shown");
        }

        public static T Field<T>(object owner, string name)
        {
            var type = owner.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null) type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Clicks the owner's button or menu item of that name.</summary>
        public static void Click(object owner, string name)
        {
            var item = Field<object>(owner, name);
            if (item is ToolStripItem) ((ToolStripItem)item).PerformClick();
            else ((Button)item).PerformClick();
        }

        public static void SetText(object owner, string name, string text) { Field<Control>(owner, name).Text = text; }

        /// <summary>File > New > Project: a fresh assembly for the test.</summary>
        public static void NewProject() { Ui(() => Click(Explorer, "MProjectNewFile")); }

        /// <summary>The solid that the action adds to the drawing.</summary>
        public static ObjectId NewSolid(Action action)
        {
            var id = ObjectId.Null;
            ObjectEventHandler appended = (s, e) => { if (e.DBObject is Solid3d) id = e.DBObject.ObjectId; };
            Db.ObjectAppended += appended;
            try { action(); }
            finally { Db.ObjectAppended -= appended; }
            Assert.NotEqual(ObjectId.Null, id);
            return id;
        }

        /// <summary>Draws a box with BOX and returns its id.</summary>
        public static ObjectId Box(string centre, int size = 4)
        {
            return NewSolid(() => Command("BOX", centre, "" + size, "" + size, "" + size));
        }

        public static string HandleOf(ObjectId id) { return id.Handle.ToString(); }

        public static T Open<T>(ObjectId id) where T : DBObject
        {
            using (var tr = Db.TransactionManager.StartTransaction()) return (T)tr.GetObject(id, OpenMode.ForRead);
        }

        public static Point3d Centroid(ObjectId id) { return Open<Solid3d>(id).MassProperties.Centroid; }

        public static void Near(Point3d expected, Point3d actual, double tolerance = 1e-6)
        {
            Assert.True((expected - actual).Length < tolerance, "expected " + expected + ", got " + actual);
        }

        public static ACMAssembly Model { get { return ACMExplorer.aACMAssembly; } }

        /// <summary>Adds an assembly marker at the point with the explorer's own calls.</summary>
        public static void GroundMarker(string name, string point)
        {
            Host.Type(point);
            Ui(() => Explorer.AddAssemblyACMMarker(name, Explorer.AddBlockMarker()));
        }

        /// <summary>Part node > Insert > Marker, named, at the point.</summary>
        public static void PartMarker(string part, string name, string point)
        {
            Modal<DAddMarker>(() => NodeMenu("Drawing1/Parts/" + part, "PartMenu", "Insert", "Marker"),
                d => { SetText(d, "NameTBox", name); Click(d, "OKButton"); }, point);
        }

        /// <summary>Right-clicks the tree node at that path ("Drawing1/Parts/P") and clicks the menu's item.</summary>
        public static void NodeMenu(string path, string menu, params string[] items)
        {
            Ui(() =>
            {
                Tree.SelectedNode = Node(path);
                ToolStripItem item = null;
                var list = Field<ContextMenuStrip>(Explorer, menu).Items;
                foreach (var text in items)
                {
                    item = list.Cast<ToolStripItem>().First(i => i.Text == text);
                    list = (item as ToolStripMenuItem)?.DropDownItems;
                }
                item.PerformClick();
            });
        }

        /// <summary>The tree node at that path of node texts, or null.</summary>
        public static TreeNode Node(string path)
        {
            var nodes = Tree.Nodes;
            TreeNode node = null;
            foreach (var text in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                if (node == null) return null;
                nodes = node.Nodes;
            }
            return node;
        }
    }
}
