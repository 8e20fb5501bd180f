/*
 * Manages the add-in's "ACADMotion" entry under Applications in the host's per-user registry
 * product key. It can check whether the entry exists, create it with the values the host reads to
 * load this assembly, delete it, and read or write its LOADREGDIALOG flag. RegACMDwgApp also adds
 * the same name to the active drawing's registered-application table.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace MotionAddon
{
public class ACMRegistration
{
    private string sProductKey;
    private string sApplicationName;
    private string _LoadOption;

    public ACMRegistration()
    {
        // Taken from the running host, so every key used here sits under that host's product root
        // in HKEY_CURRENT_USER.
        sProductKey =
            HostApplicationServices.Current.RegistryProductRootKey;
        sApplicationName = "ACADMotion";
    }

    public void initializeRegister()
    {
        if (!ACMRegistered())
        { RegisterACM(); }
        if (ACMRegistered())
        {
            // The dialog opens only when the stored flag is exactly "true", which is the value
            // RegisterACM writes.
            if (LoadOption == "true")
                ACMMainClass.aACMInterface.CreateRegistrationDialog();            
        }
    }

    public string LoadOption
    {
        // Failures are swallowed, and a missing value leaves _LoadOption as it was, so the getter
        // returns the last value it read, or null if it has read none.
        get {
            try
            {
                RegistryKey regProduct = Registry.CurrentUser.OpenSubKey(sProductKey);
                RegistryKey regApps = regProduct.OpenSubKey("Applications", true);

                using (RegistryKey reg = regApps.OpenSubKey(sApplicationName, true))
                {
                    if (reg.GetValue("LOADREGDIALOG") != null)
                        _LoadOption = (string)reg.GetValue("LOADREGDIALOG");
                }
                regApps.Close();
            }
            catch { }
            return _LoadOption;
        }
        set {
            try
            {
                RegistryKey regProduct = Registry.CurrentUser.OpenSubKey(sProductKey);
                RegistryKey regApps = regProduct.OpenSubKey("Applications", true);
     
                using (RegistryKey reg = regApps.OpenSubKey(sApplicationName, true))
                {
                    // The value is deleted and then rewritten, so it is always stored as a string;
                    // _LoadOption is not updated here and changes only on the next read.
                    if (reg.GetValue("LOADREGDIALOG") != null)
                        reg.DeleteValue("LOADREGDIALOG");
                    reg.SetValue("LOADREGDIALOG",value);
                }                
                regApps.Close();
            }
            catch { }
        }
    }

    public bool ACMRegistered()
    {
        RegistryKey regProduct = Registry.CurrentUser.OpenSubKey(sProductKey);
        RegistryKey regApps = regProduct.OpenSubKey("Applications", true);
        string[] apps = regApps.GetSubKeyNames();
        foreach (string app in apps)
        {
                // Registry key names ignore case (Mono's registry gives them in lower case);
                // with no try block, a missing product or Applications key raises to the caller.
                if (app.Equals(sApplicationName, StringComparison.OrdinalIgnoreCase))
                {
                    regApps.Close();
                    return true;
                }
        }
        regApps.Close();
        return false;
    }

    public void RegisterACM()
    {
        try
        {
            RegistryKey regProduct = Registry.CurrentUser.OpenSubKey(sProductKey);
            RegistryKey regApps = regProduct.OpenSubKey("Applications", true);

            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string loaderPath = assembly.Location;
            // CreateSubKey opens the key if it already exists, so registering again overwrites the
            // values; LOADER holds this assembly's file path, and LOADREGDIALOG is set back to
            // "true".
            using (RegistryKey key = regApps.CreateSubKey(sApplicationName))
            {
                key.SetValue("DESCRIPTION", sApplicationName, RegistryValueKind.String);
                key.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                key.SetValue("LOADER", loaderPath, RegistryValueKind.String);
                key.SetValue("MANAGED", 1, RegistryValueKind.DWord);
                key.SetValue("LOADREGDIALOG", "true");    
            }
            regApps.Close();
        }
        catch { }
    }

    public void UnRegisterACM()
    {
        // DeleteSubKeyTree throws if the subkey is absent and nothing here catches it, so call
        // this only after ACMRegistered returns true.
        RegistryKey regProduct = Registry.CurrentUser.OpenSubKey(sProductKey);
        RegistryKey regApps = regProduct.OpenSubKey("Applications", true);

        // remove reg key for given application
        regApps.DeleteSubKeyTree(sApplicationName);
        regApps.Close();
    }

    public void RegACMDwgApp()
    {
        try
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                string strACMDwgApp = "ACADMotion";
                RegAppTable regTbl = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForWrite);
                // The name is added only when it is missing, so repeated calls leave a single
                // record; the transaction commits in both cases.
                if (!regTbl.Has(strACMDwgApp))
                {
                    RegAppTableRecord regTblRcd = new RegAppTableRecord();
                    regTblRcd.Name = strACMDwgApp;
                    regTbl.Add(regTblRcd);
                    tr.AddNewlyCreatedDBObject(regTblRcd, true);
                }
                tr.Commit();
            }
        }
        catch { }
    }
}
}
