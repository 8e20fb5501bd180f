/*
 * Adds the Motion entries to the host's menus. A default right-click menu extension offers items
 * that open the explorer palette, the simulator or the player through the shared interface object. A separate
 * check looks for a partial menu file in the main customization file, builds and saves a new
 * file when none exists on disk, and loads the file when the main customization does not list it.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.ApplicationServices;

namespace MotionAddon
{
public class ACMMenu
{
    public ACMMenu()
    {
    }

    private void Click_Explorer(Object Sender, EventArgs e)
    {
        ACMMainClass.aACMInterface.CreateACMExplorer();
    }

    private void Click_Simulator(Object Sender, EventArgs e)
    {
        ACMMainClass.aACMInterface.CreateSimulatorDialog();
    }

    private void Click_Player(Object Sender, EventArgs e)
    {
        ACMMainClass.aACMInterface.CreatePlayer();
    }

    public void CreateACMContextMenu()
    {
        try
        {
            // Items appear in the order they are added; any exception while building or
            // registering the menu is discarded, and no menu is added.
            ContextMenuExtension contextMenu = new ContextMenuExtension();
            contextMenu.Title = "Motion";

            MenuItem mitemExplorer = new MenuItem("Motion Explorer");
            MenuItem mitemSimulator = new MenuItem("Enable Simulator");
            MenuItem mitemPlayer = new MenuItem("Player");

            contextMenu.MenuItems.Add(mitemExplorer);
            contextMenu.MenuItems.Add(mitemSimulator);
            contextMenu.MenuItems.Add(mitemPlayer);
            
            mitemExplorer.Click += new EventHandler(Click_Explorer);
            mitemSimulator.Click += new EventHandler(Click_Simulator);
            mitemPlayer.Click += new EventHandler(Click_Player);
            Application.AddDefaultContextMenuExtension(contextMenu);
        }
        catch { }
    }

    public void CheckCUIMenu()
    {
        string MenuFilePath = "c:\\Motion\\Motion.cuix" ;

        // Opens the main customization file named by the MENUNAME system variable and searches its
        // partial files for MenuFilePath.
        CustomizationSection cs = new CustomizationSection(Application.GetSystemVariable("MENUNAME") + ".cuix");
        PartialCuiFileCollection pfc = cs.PartialCuiFiles;
        Document thisdoc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = thisdoc.Editor;

        if (pfc.Contains(MenuFilePath) == true)
            ed.WriteMessage("\nACMotion menu loaded...");
        else
        {
            // Once the file has been saved on an earlier run, this branch is taken and the file is
            // loaded below.
            if (File.Exists(MenuFilePath))
                ed.WriteMessage("\nTrying to load menu...");
            else
            {
                ed.WriteMessage("\nMenu not found...\n Building menu...");

                CustomizationSection csNew = new CustomizationSection();
                csNew.MenuGroupName = "Motion";

                MacroGroup MG = new MacroGroup("Motion", csNew.MenuGroup);
                // The third argument is the command string that the macro runs; "CreateExplorer"
                // matches the CommandMethod name in ACMInterface, so this item opens the explorer
                // palette.
                MenuMacro MM_LoadExplorer = new MenuMacro(MG, "LoadExplorer", "CreateExplorer", "ID_Load");
                MenuMacro MM_Simulation = new MenuMacro(MG, "Simulation", "Simulation", "ID_Simulation");

                StringCollection PopMenuStr = new StringCollection(); PopMenuStr.Add("POP15");
                PopMenu PM_ACM = new PopMenu("Motion", PopMenuStr, "ID_POP", csNew.MenuGroup);

                // An index of -1 appends each item at the end, so the pop-up lists Motion Explorer
                // before Simulation.
                PopMenuItem PM_ACM_Explorer = new PopMenuItem(MM_LoadExplorer, "Motion Explorer", PM_ACM, -1);
                PopMenuItem PM_ACM_Simulation = new PopMenuItem(MM_Simulation, "Simulation", PM_ACM, -1);

                Directory.CreateDirectory("C:\\Motion");
                csNew.SaveAs(MenuFilePath);
                ed.WriteMessage("\nFile Saved");
            }
            Application.LoadPartialMenu(MenuFilePath);
        }
    }
}
}
