/*
 * Stand-in for the CAD program itself, doing only the host's part: it registers the product's
 * registry key as an install would, opens one in-memory drawing, loads the plug-in and calls
 * Initialize on its IExtensionApplication classes, shows a main window whose right-click menu
 * holds the plug-in's menu extensions and whose menu bar holds the partial menus that its main
 * customization file (acad.cuix) lists, and runs the commands typed at standard input, one a line,
 * while the windows stay live. Prompts inside a command or a dialog take the next typed line.
 * Commands: any CommandMethod of the plug-in (any case), BOX, LIST and QUIT.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;

[assembly: InternalsVisibleTo("MotionAddon.Tests")]

namespace Autodesk.AutoCAD
{
    public static class Host
    {
        private static readonly BlockingCollection<string> typed = new BlockingCollection<string>();
        private static readonly List<MethodInfo> commands = new List<MethodInfo>();
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private static int busy;
        private static readonly HashSet<string> shownMenus = new HashSet<string>();

        public static Form MainWindow { get; private set; }

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: AutoCAD.exe path/to/plugin.dll");
                return 1;
            }
            Open();
            var pump = new System.Windows.Forms.Timer { Interval = 50 };
            pump.Tick += (s, e) =>
            {
                string line;
                if (busy == 0 && typed.TryTake(out line) && !Execute(line)) System.Windows.Forms.Application.Exit();
            };
            MainWindow.Shown += (s, e) => { pump.Start(); Load(args[0]); Console.Write("\nCommand: "); };
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) typed.Add(line);
                typed.Add(null);
            }) { IsBackground = true }.Start();
            System.Windows.Forms.Application.Run(MainWindow);
            return 0;
        }

        /// <summary>Creates the product key with its Applications subkey, the drawing and the main window with the partial menus loaded.</summary>
        public static void Open()
        {
            Registry.CurrentUser.CreateSubKey(HostApplicationServices.Current.RegistryProductRootKey + @"\Applications").Close();
            AcApplication.DocumentManager.MdiActiveDocument = new ApplicationServices.Document("Drawing1.dwg");
            MainWindow = new Form
            {
                Text = "Drawing1.dwg - CAD host stand-in",
                ContextMenuStrip = new ContextMenuStrip(),
                Controls = { new Label { Dock = DockStyle.Fill, Text = "Right-click here for the menu extensions. Type commands in the terminal." } }
            };
            foreach (var file in new CustomizationSection(AcApplication.GetSystemVariable("MENUNAME") + ".cuix").PartialCuiFiles)
                if (File.Exists(file)) ShowMenus(file);
        }

        /// <summary>Adds the pop-up menus of a partial menu file to the main window's menu bar, once; an item runs its macro's command.</summary>
        internal static void ShowMenus(string file)
        {
            if (!shownMenus.Add(file)) return;
            var group = XDocument.Load(file).Root.Element("MenuGroup");
            var commands = group.Elements("MacroGroup").Elements("MenuMacro").ToDictionary(m => (string)m.Attribute("Name"), m => (string)m.Attribute("Command"));
            if (MainWindow.MainMenuStrip == null) MainWindow.Controls.Add(MainWindow.MainMenuStrip = new MenuStrip());
            foreach (var pop in group.Elements("PopMenu"))
            {
                var menu = new ToolStripMenuItem((string)pop.Attribute("Name"));
                foreach (var item in pop.Elements("PopMenuItem"))
                {
                    var command = commands[(string)item.Attribute("Macro")];
                    menu.DropDownItems.Add((string)item.Attribute("Name"), null, (s, e) => Execute(command));
                }
                MainWindow.MainMenuStrip.Items.Add(menu);
            }
        }

        /// <summary>
        /// Loads the plug-in, learns its commands and initializes its extension applications. The
        /// plug-in's own references are found in its folder, whatever version they ask for.
        /// </summary>
        public static void Load(string pluginPath)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pluginPath)), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var types = Assembly.LoadFrom(pluginPath).GetTypes();
            commands.AddRange(types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(CommandMethodAttribute))));
            foreach (var t in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract))
                ((IExtensionApplication)Activator.CreateInstance(t, true)).Initialize();
        }

        /// <summary>Queues a line for the command line, as typing it does.</summary>
        public static void Type(string line) { typed.Add(line); }

        /// <summary>Runs one command line; false for QUIT (or the end of input).</summary>
        public static bool Execute(string line)
        {
            if (line == null) return false;
            var name = line.Trim();
            busy++;
            try
            {
                if (name.Equals("QUIT", StringComparison.OrdinalIgnoreCase)) return false;
                else if (name.Equals("BOX", StringComparison.OrdinalIgnoreCase)) Box();
                else if (name.Equals("LIST", StringComparison.OrdinalIgnoreCase)) List();
                else if (name != "")
                {
                    var method = commands.FirstOrDefault(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName.Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (method == null) Console.Write("\nUnknown command \"" + name + "\".");
                    else method.Invoke(method.IsStatic ? null : Instance(method.DeclaringType), null);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.Write("\n" + name + " failed: " + e.InnerException.Message);
            }
            finally
            {
                busy--;
            }
            Console.Write("\nCommand: ");
            return true;
        }

        /// <summary>The next typed line (null at the end of input), keeping the windows live meanwhile.</summary>
        internal static string ReadLine()
        {
            busy++;
            try
            {
                string line;
                while (!typed.TryTake(out line, 20))
                    if (System.Windows.Forms.Application.MessageLoop) System.Windows.Forms.Application.DoEvents();
                if (line == null) typed.Add(null);
                return line;
            }
            finally
            {
                busy--;
            }
        }

        /// <summary>One instance of a command's class for the drawing.</summary>
        private static object Instance(Type type)
        {
            object instance;
            if (!instances.TryGetValue(type, out instance)) instances[type] = instance = Activator.CreateInstance(type, true);
            return instance;
        }

        /// <summary>Draws a box solid from its centre and its three lengths.</summary>
        private static void Box()
        {
            var doc = AcApplication.DocumentManager.MdiActiveDocument;
            var centre = doc.Editor.GetPoint(new PromptPointOptions("\nCentre of box (x,y,z): "));
            if (centre.Status != PromptStatus.OK) return;
            var lengths = new double[3];
            foreach (var i in new[] { 0, 1, 2 })
            {
                Console.Write("\n" + new[] { "Length", "Width", "Height" }[i] + ": ");
                if (!double.TryParse(ReadLine(), NumberStyles.Float, CultureInfo.InvariantCulture, out lengths[i]) || lengths[i] <= 0)
                {
                    Console.Write("\nA length is a positive number.");
                    return;
                }
            }
            using (var tr = doc.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                var box = new Solid3d();
                box.CreateBox(lengths[0], lengths[1], lengths[2]);
                box.TransformBy(Matrix3d.Displacement(centre.Value - Point3d.Origin));
                space.AppendEntity(box);
                tr.Commit();
                Console.Write("\nSolid " + box.ObjectId.Handle + " drawn.");
            }
        }

        /// <summary>Prints every entity of the drawing and the transient graphics on display.</summary>
        private static void List()
        {
            var db = AcApplication.DocumentManager.MdiActiveDocument.Database;
            var space = (BlockTableRecord)db.TransactionManager.StartTransaction().GetObject(db.CurrentSpaceId, OpenMode.ForRead);
            lock (Database.Sync)
            {
                foreach (Entity e in space.Entities.Select(id => db.Get(id)))
                    Console.Write("\n" + e.ObjectId.Handle + "  " + e.Describe() + "  colour " + e.ColorIndex);
                foreach (Entity e in TransientManager.CurrentTransientManager.Shown)
                    Console.Write("\ntransient  " + e.Describe() + "  colour " + e.ColorIndex);
            }
        }
    }
}
