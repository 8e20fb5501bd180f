/*
 * Entry point that AutoCAD calls through IExtensionApplication when the add-on loads. Initialize
 * writes a test message to the active editor, then sets up the CUI menu, the context menu, the
 * explorer palette and registration through shared static helpers. The static flags SketchMode and
 * SelectedPart are the shared state that links the UI to the nested ACMEvent class. ACMEvent
 * listens for objects appended to a drawing database. While sketch mode is on, it attaches the
 * first appended Solid3d to the selected part, switches sketch mode off and refreshes the motion
 * view.
 */
using System;
using System.Windows.Forms;
using AC = Autodesk.AutoCAD;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.BoundaryRepresentation;

namespace MotionAddon
{
    class ACMMainClass : IExtensionApplication
    {
        public void Initialize()
        {
            // Needs an open document, because the editor is reached through the active document.
            // The menu, explorer and registration steps below run only if this line succeeds, and
            // they run in the order written.
            var ed = AC.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage("\ntesting 123\n");
            aACMMenu.CheckCUIMenu();
            aACMMenu.CreateACMContextMenu();
            aACMInterface.CreateACMExplorer();
            aACMRegistration.initializeRegister();
        }

        /// <summary>
        /// Nothing is undone on unload, so the static helpers and any ACMEvent subscriptions stay
        /// as they are.
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// Static instances shared across the add-on. As static field initializers, they already
        /// exist by the time Initialize uses them.
        /// </summary>
        public static ACMInterface aACMInterface = new ACMInterface();
        public static ACMRegistration aACMRegistration = new ACMRegistration();
        public static ACMMenu aACMMenu = new ACMMenu();
        /// <summary>
        /// Starts as a fresh, empty ACMPart rather than null, so the null check in OnObjectAppended
        /// fails only if null is assigned later.
        /// </summary>
        public static ACMPart SelectedPart = new ACMPart();
        /// <summary>
        /// When true, the next Solid3d appended to a watched database is claimed for SelectedPart,
        /// and OnObjectAppended resets the flag after that one capture.
        /// </summary>
        public static bool SketchMode = false;
        
        public class ACMEvent
        {
            private Database _db;

            /// <summary>
            /// Subscribes to ObjectAppended on the database passed in. The handler then fires for
            /// every object added to that database.
            /// </summary>
            public ACMEvent(Database db)
            {
                //database domain object
                _db = db;
                
                //subscribe to the event
                _db.ObjectAppended += new ObjectEventHandler(this.OnObjectAppended);
            }

            /// <summary>
            /// A new delegate over the same method and target compares equal to the one added in
            /// the constructor, so the -= removes it. Exceptions are swallowed because nothing can
            /// handle them on the finalizer thread.
            /// </summary>
            ~ACMEvent()
            {
                try
                {
                    _db.ObjectAppended -= new ObjectEventHandler(this.OnObjectAppended);
                }
                catch (System.Exception)
                {
                    //eat it... at this point in time, if an exception is raised,
                    //there isn't much I can do about it anyways...!!!
                }

            }

            public Database Database
            {
                get { return _db; }
                set { _db = value; }
            }

            /// <summary>
            /// Runs for every appended object, so the checks go from cheapest to most specific: the
            /// static flag, the selected part, the sender, then the exact runtime type. Because the
            /// type test is exact equality, classes derived from Solid3d are not matched.
            /// </summary>
            private void OnObjectAppended(object sender, ObjectEventArgs e)
            {
                // Any exception, from the explorer or from the Brep calls, is caught and
                // discarded, so no error leaves the database event.
                try
                {
                    if (ACMMainClass.SketchMode)
                    {
                        if (ACMMainClass.SelectedPart != null)
                        {
                            // Cast with as, so if the explorer is not an ACMExplorer the call
                            // below throws and the empty catch discards the error.
                            var acmexpobject = ACMInterface.aACMExplorer as ACMExplorer;

                            Database db = (Database)sender;
                            if (db != null)
                            {
                                if (e.DBObject.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Solid3d))
                                {
                                    // The part is linked first and sketch mode is cleared next, so
                                    // later solids from the same command are ignored. The view is
                                    // refreshed last to show the new link.
                                    acmexpobject.AddPartObjectID(ACMMainClass.SelectedPart, e.DBObject.ObjectId);
                                    ACMMainClass.SketchMode = false;
                                    acmexpobject.UpdateMotionView();
                                    // Opens the solid only for read and builds a Brep over it. The
                                    // Brep is disposed explicitly, and the transaction ends
                                    // without Commit, since nothing was changed.
                                    using (Transaction tr = db.TransactionManager.StartTransaction())
                                    {
                                        Solid3d soi = (Solid3d)tr.GetObject(e.DBObject.ObjectId, OpenMode.ForRead);
                                        var brep_obj = new Brep(soi);
                                        foreach (Complex complex in brep_obj.Complexes)
                                        {
                                            foreach (Shell shell in complex.Shells)
                                            {
                                                foreach (Face face in shell.Faces)
                                                {
                                                }
                                            }
                                        }
                                        FullSubentityPath nPath = brep_obj.SubentityPath;
                                        ObjectId[] subentIds = nPath.GetObjectIds();
                                        brep_obj.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Expects a Solid3d whose XData holds a handle (group code 1005) to a BlockReference,
            /// whose own XData holds three group-1000 values giving a stored offset. It compares
            /// the stored offset with the current offset from the block position to the solid's
            /// centroid, then moves the block by the difference. Example: with a stored offset
            /// (1,0,0), the block at (0,0,0) and the centroid now at (3,0,0), the current offset is
            /// (3,0,0). The difference is (2,0,0), so the block moves to (2,0,0) and the offset is
            /// again (1,0,0).
            /// </summary>
            private void OnObjectModified(object sender, ObjectEventArgs e)
            {
                Database acDb = (Database)sender;
                var ed = AC.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                if (e.DBObject.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Solid3d))
                {
                    Solid3d sol3 = (Solid3d)(e.DBObject);
                    try {
                        ResultBuffer rbXd = sol3.XData;
                        if (rbXd != null)
                        {
                            //get the data points
                            foreach (TypedValue tVal in rbXd)
                            {
                                // Only interested in handles:
                                if (tVal.TypeCode == 1005)
                                {
                                    string sHandle = tVal.Value.ToString();
                                    // The handle is stored as hexadecimal text, so "1A" parses to
                                    // 26 before it is wrapped in a Handle.
                                    long iHandle = Convert.ToInt64(sHandle, 16);
                                    Handle bHandle = new Handle(iHandle);

                                    // false asks that no id be created when the handle is not
                                    // found.
                                    ObjectId _instanceId = acDb.GetObjectId(false, bHandle, -1);
                                    Transaction tran = acDb.TransactionManager.StartTransaction();
                                    using (tran)
                                    {
                                        BlockReference br1 = (BlockReference)tran.GetObject(_instanceId, OpenMode.ForRead);
                                        ResultBuffer rbXd1 = br1.XData;
                                        // i counts the group-1000 values copied into pCenter in
                                        // order. The block is moved only when exactly three were
                                        // read.
                                        int i = 0;
                                        double[] pCenter = new double[3];
                                        foreach (TypedValue tVal1 in rbXd1)
                                        {
                                            if (tVal1.TypeCode == 1000)
                                            {
                                                pCenter[i] = Convert.ToDouble(tVal1.Value.ToString());
                                                i++;
                                            }
                                        }

                                        if (i == 3 && pCenter != null)
                                        {
                                            var v1 = new Vector3d(pCenter);
                                            Point3d cMassCenter = sol3.MassProperties.Centroid;
                                            Point3d cBlockPos = br1.Position;
                                            Vector3d v2 = cMassCenter - cBlockPos;
                                            ed.WriteMessage("\nCurrent :" + v2.ToString());
                                            ed.WriteMessage("\nStored :" + v1.ToString());
                                            ed.WriteMessage("\nLength strored : "+ v1.Length.ToString());
                                            ed.WriteMessage("\nLength Current : "+ v2.Length.ToString());
                                            Vector3d vTransValue = v2 - v1;
                                            ed.WriteMessage("\nApart :" +vTransValue.ToString());
                                            if (vTransValue.Length < 0.00001 || vTransValue.Length > 0.00001)
                                            {
                                                if (vTransValue.Length != 0)
                                                {
                                                    // The document is locked before the block is
                                                    // upgraded to write, and the lock is released only
                                                    // after Commit, so the move is stored while locked.
                                                    DocumentLock acDocLock = AC.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
                                                    br1.UpgradeOpen();
                                                    br1.TransformBy(Matrix3d.Displacement(vTransValue));
                                                    tran.Commit();
                                                    acDocLock.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
