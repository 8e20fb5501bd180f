/*
 * Runs xUnit checks against the host session shared through Session: after the plug-in loads, its
 * output, Motion Explorer palette, context and main menu items, menu file and registry entry are
 * all inspected. Menu items are found through MotionMenu, which walks from a strip's "Motion" item
 * to one named child. Work touching the UI goes through Ui, and dialogs are driven through Modal.
 * Tests share the "host" collection, so they run one at a time, and state such as the registry key
 * and drawing database carries from one test to the next.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;
using Xunit;
using static MotionAddon.Tests.Session;

namespace MotionAddon.Tests
{
    /// <summary>Loading the plug-in, its registration, and the host's commands and menus.</summary>
    [Collection("host")]
    public class StartupTests
    {
        /// <summary>
        /// Key under the current user that records the add-in's loader and dialog choice; the
        /// registration dialog deletes and recreates it.
        /// </summary>
        private const string AppKey = @"Software\Autodesk\AutoCAD\StandIn\Applications\ACADMotion";

        /// <summary>The item of the Motion menu: the right-click one, or that of the given menu bar.</summary>
        private static ToolStripItem MotionMenu(string text, ToolStrip strip = null)
        {
            // With no strip given, the main window's right-click menu is searched; Single throws
            // if there is no "Motion" item or more than one.
            var motion = (ToolStripMenuItem)(strip ?? Host.MainWindow.ContextMenuStrip).Items.Cast<ToolStripItem>().Single(i => i.Text == "Motion");
            return motion.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void LoadingShowsThePaletteBuildsTheMenuAndRegistersTheAddIn()
        {
            // The load is expected to have already written this text to the output the session
            // captures.
            Assert.Contains("testing 123", Output.ToString());
            var palette = Ui(() => Explorer.FindForm());
            Assert.Equal("Motion Explorer", palette.Text);
            Assert.True(Ui(() => palette.Visible));
            Assert.Equal(new[] { "Motion Explorer", "Enable Simulator", "Player" },
                Ui(() => ((ToolStripMenuItem)MotionMenu("Player").OwnerItem).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            var menuFile = File.ReadAllText(Path.Combine(Scratch, "c:\\Motion\\Motion.cuix"));
            Assert.Contains("Command=\"CreateExplorer\"", menuFile);
            Assert.Contains("Command=\"Simulation\"", menuFile);
            using (var key = Registry.CurrentUser.OpenSubKey(AppKey))
                Assert.EndsWith("MotionAddon.dll", (string)key.GetValue("LOADER"));

            // The menu file is loaded: the main window's menu bar shows it, and a later check finds it listed.
            Assert.Equal(new[] { "Motion Explorer", "Simulation" },
                Ui(() => ((ToolStripMenuItem)MotionMenu("Simulation", Host.MainWindow.MainMenuStrip).OwnerItem).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            // Read by reflection from a field of ACMMainClass; GetField with only a name finds
            // only public fields, and the cast fails if the value is not an ACMMenu.
            var menu = typeof(ACMExplorer).Assembly.GetType("MotionAddon.ACMMainClass").GetField("aACMMenu").GetValue(null);
            Assert.Contains("ACMotion menu loaded...", Said(() => Ui(() => ((ACMMenu)menu).CheckCUIMenu())));
        }

        /// <summary>
        /// Steps depend on their order: the second deletes the key, so the third must create it
        /// again, and the key exists when the test ends.
        /// </summary>
        [Fact]
        public void RegistrationDialogStoresTheChoices()
        {
            // OK with "Do not show this next time" keeps the entry and stores false.
            Modal<DACMRegistration>(() => Click(Explorer, "MOptionsTools"), d => { Field<CheckBox>(d, "ShowNextTime").Checked = true; Click(d, "OKButton"); });
            // The choice is stored as the string "false", not as a boolean value.
            using (var key = Registry.CurrentUser.OpenSubKey(AppKey))
                Assert.Equal("false", key.GetValue("LOADREGDIALOG"));

            // "Do not load ACADMotion" removes the entry.
            Modal<DACMRegistration>(() => Click(Explorer, "MOptionsTools"), d => { Field<RadioButton>(d, "NoLoadACM").PerformClick(); Click(d, "OKButton"); });
            // OpenSubKey returns null when the key does not exist, which shows the entry was
            // removed.
            Assert.Null(Registry.CurrentUser.OpenSubKey(AppKey));

            // "Load ACADMotion at Startup" creates it again, keeping "Do not show this next time".
            Modal<DACMRegistration>(() => Click(Explorer, "MOptionsTools"), d =>
            {
                Field<RadioButton>(d, "LoadACM").PerformClick();
                Field<CheckBox>(d, "ShowNextTime").Checked = true;
                Click(d, "OKButton");
            });
            using (var key = Registry.CurrentUser.OpenSubKey(AppKey))
                Assert.Equal("false", key.GetValue("LOADREGDIALOG"));
        }

        [Fact]
        public void CreateExplorerCommandAndMenuShowThePalette()
        {
            // Closed by the user, the palette opens again.
            var palette = Ui(() => Explorer.FindForm());
            // The same form object is checked after reopening, so the command and the menu item
            // must show this instance again rather than a new one.
            Ui(() => palette.Close());
            Assert.DoesNotContain("failed", Said(() => Command("createexplorer")));
            Assert.True(Ui(() => palette.Visible));
            Ui(() => palette.Close());
            Ui(() => MotionMenu("Motion Explorer").PerformClick());
            Assert.True(Ui(() => palette.Visible));
        }

        [Fact]
        public void SimulationCommandAndMenuOpenTheSimulator()
        {
            // Each of the three paths must open a DSimulator, which is closed so the next path can
            // run.
            Modal<DSimulator>(() => Host.Execute("Simulation"), d => d.Close());
            Modal<DSimulator>(() => MotionMenu("Enable Simulator").PerformClick(), d => d.Close());
            Modal<DSimulator>(() => MotionMenu("Simulation", Host.MainWindow.MainMenuStrip).PerformClick(), d => d.Close());
        }

        [Fact]
        public void PlayerMenuOpensThePlayerAndCloseHidesIt()
        {
            Ui(() => MotionMenu("Player").PerformClick());
            // Single fails if no player is open or if several are, so repeated clicks must not
            // stack players.
            var player = Ui(() => Application.OpenForms.OfType<DPlayer>().Single());
            Assert.True(Ui(() => player.Visible));
            Ui(() => Click(player, "Close"));
            Assert.False(Ui(() => player.Visible));
        }

        [Fact]
        public void RegACMDwgAppAddsTheApplicationToTheDrawing()
        {
            var registration = typeof(ACMExplorer).Assembly.GetType("MotionAddon.ACMMainClass").GetField("aACMRegistration").GetValue(null);
            // The drawing must not already contain the entry, so nothing earlier may have
            // registered it in this database.
            Assert.False(Open<RegAppTable>(Db.RegAppTableId).Has("ACADMotion"));
            Ui(() => ((ACMRegistration)registration).RegACMDwgApp());
            Assert.True(Open<RegAppTable>(Db.RegAppTableId).Has("ACADMotion"));
        }
    }
}
