/*
 * Stand-in for the CAD host's menu customization files (not the host itself): a section holds a
 * menu group with its macros and pop-up menus, and lists the partial files it loads; SaveAs writes
 * it as plain XML, and a section opened from a file reads that list back.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Customization
{
    public class CustomizationSection
    {
        public CustomizationSection()
        {
            MenuGroup = new MenuGroup();
            PartialCuiFiles = new PartialCuiFileCollection();
        }

        /// <summary>Opens the file if it exists, else starts a new section.</summary>
        public CustomizationSection(string fileName) : this()
        {
            // Only the partial-file list is read back; the menu group, macros and pop-up menus
            // start empty, whereas the host loads the whole customization file.
            if (File.Exists(fileName))
                PartialCuiFiles.AddRange(XDocument.Load(fileName).Root.Elements("PartialCuiFile").Select(e => e.Value));
        }

        public string MenuGroupName { get { return MenuGroup.Name; } set { MenuGroup.Name = value; } }
        public MenuGroup MenuGroup { get; }
        public PartialCuiFileCollection PartialCuiFiles { get; }

        /// <summary>
        /// Writes plain XML and always reports success, whereas the host writes its packaged
        /// customization file format.
        /// </summary>
        public bool SaveAs(string fileName)
        {
            new XElement("CustomizationSection",
                PartialCuiFiles.Select(f => new XElement("PartialCuiFile", f)),
                new XElement("MenuGroup", new XAttribute("Name", MenuGroupName ?? ""),
                    MenuGroup.MacroGroups.Select(g => new XElement("MacroGroup", new XAttribute("Name", g.Name),
                        g.Macros.Select(m => new XElement("MenuMacro", new XAttribute("Name", m.Name), new XAttribute("Command", m.Command), new XAttribute("ElementID", m.ElementID))))),
                    MenuGroup.PopMenus.Select(p => new XElement("PopMenu", new XAttribute("Name", p.Name), new XAttribute("ElementID", p.ElementID),
                        new XAttribute("Aliases", string.Join(";", p.Aliases.Cast<string>())),
                        p.Items.Select(i => new XElement("PopMenuItem", new XAttribute("Name", i.Name), new XAttribute("Macro", i.Macro.Name)))))))
                .Save(fileName);
            return true;
        }
    }

    public class PartialCuiFileCollection : List<string>
    {
    }

    public class MenuGroup
    {
        internal string Name;
        internal readonly List<MacroGroup> MacroGroups = new List<MacroGroup>();
        internal readonly List<PopMenu> PopMenus = new List<PopMenu>();
    }

    public class MacroGroup
    {
        internal readonly string Name;
        internal readonly List<MenuMacro> Macros = new List<MenuMacro>();

        public MacroGroup(string name, MenuGroup parentMenuGroup)
        {
            Name = name;
            parentMenuGroup.MacroGroups.Add(this);
        }
    }

    public class MenuMacro
    {
        internal readonly string Name, Command, ElementID;

        public MenuMacro(MacroGroup parentGroup, string name, string command, string tag)
        {
            Name = name;
            Command = command;
            ElementID = tag;
            parentGroup.Macros.Add(this);
        }
    }

    public class PopMenu
    {
        internal readonly string Name, ElementID;
        internal readonly StringCollection Aliases;
        internal readonly List<PopMenuItem> Items = new List<PopMenuItem>();

        public PopMenu(string name, StringCollection aliasList, string tag, MenuGroup parentMenuGroup)
        {
            Name = name;
            Aliases = aliasList;
            ElementID = tag;
            parentMenuGroup.PopMenus.Add(this);
        }
    }

    public class PopMenuItem
    {
        internal readonly string Name;
        internal readonly MenuMacro Macro;

        /// <summary>Adds the item to the pop-up menu at index, or at the end for -1.</summary>
        public PopMenuItem(MenuMacro macro, string nameOfItem, PopMenu parentMenu, int index)
        {
            Macro = macro;
            Name = nameOfItem;
            parentMenu.Items.Insert(index < 0 ? parentMenu.Items.Count : index, this);
        }
    }
}
