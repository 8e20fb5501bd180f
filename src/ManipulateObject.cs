/*
 * Static helpers that add geometry to a drawing, each in its own transaction: a box solid, a block
 * definition named "Marker" made of three coloured axis lines, and a reference to that block at a
 * given point. CreateMarker calls CreateMarkerDefinition while its own transaction is still open.
 * That inner call opens and commits a separate transaction and reuses an existing definition, so
 * the block is built only once per database.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using System.Windows.Forms;
using Autodesk.AutoCAD.Windows;
using acadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using INMotion2010a;
namespace MotionAddon
{
    class ManipulateObject
    {
        #region Draw object in AutoCAD database
        public static Solid3d CreateSolid()
        {
            Database db = acadApp.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt =
                    (BlockTable)trans.GetObject(
                        HostApplicationServices.WorkingDatabase.BlockTableId,
                        OpenMode.ForRead);
                // Appends to the current space, whichever space is active, whereas CreateMarker
                // always appends to model space.
                BlockTableRecord btr =
                    (BlockTableRecord)trans.GetObject(
                        HostApplicationServices.WorkingDatabase.CurrentSpaceId,
                        OpenMode.ForWrite);
 
                Solid3d box = new Solid3d();
                box.SetDatabaseDefaults();
                // Builds a cube whose edges are each 10 units long.
                box.CreateBox(10, 10, 10);
 
                btr.AppendEntity(box);
 
                // AppendEntity gives the box its ObjectId. MotionEngine keeps the returned object
                // and uses that id to reopen the solid in later transactions.
                trans.AddNewlyCreatedDBObject(box, true);
 
                trans.Commit();
                return box;
            }
        }

        public static ObjectId CreateMarkerDefinition()
        {
            ObjectId mkrId = new ObjectId();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Opened for write because the else branch adds a record; the branch for an
                // existing name only reads.
                BlockTable bt =
                (BlockTable)trans.GetObject(
                db.BlockTableId,
                OpenMode.ForWrite);
                // Lookup by name: a second call returns the same id without adding any lines.
                if (bt.Has("Marker"))
                {
                    mkrId = bt["Marker"];
                }
                else
                {
                    // Three 5-unit lines from the origin along X, Y and Z, coloured with ACI
                    // indices 1, 3 and 5 (red, green, blue).
                    Line line1 = new Line(Point3d.Origin,
                    new Point3d(5.0, 0, 0));
                    Line line2 = new Line(Point3d.Origin,
                    new Point3d(0, 5.0, 0));
                    Line line3 = new Line(Point3d.Origin,
                    new Point3d(0, 0, 5.0));
                    line1.Color = Color.FromColorIndex(ColorMethod.ByAci, 1);
                    line2.Color = Color.FromColorIndex(ColorMethod.ByAci, 3);
                    line3.Color = Color.FromColorIndex(ColorMethod.ByAci, 5);
                    BlockTableRecord btr = new BlockTableRecord();
                    btr.Name = "Marker";
                    // The record is added to the table and registered with the transaction before
                    // the lines are appended to it.
                    mkrId = bt.Add(btr);
                    trans.AddNewlyCreatedDBObject(btr, true);
                    btr.AppendEntity(line1);
                    btr.AppendEntity(line2);
                    btr.AppendEntity(line3);
                    trans.AddNewlyCreatedDBObject(line1, true);
                    trans.AddNewlyCreatedDBObject(line2, true);
                    trans.AddNewlyCreatedDBObject(line3, true);
                }
                trans.Commit();
            }
            return mkrId;
        }

        public static ObjectId CreateMarker(Point3d aPoint3d)
        {
            Database db = acadApp.DocumentManager.MdiActiveDocument.Database;
            
            BlockReference br;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt =
                (BlockTable)trans.GetObject(
                db.BlockTableId,
                OpenMode.ForWrite);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                // The definition id comes from the inner call's own transaction, which has already
                // committed by the time the reference is created.
                br = new BlockReference(aPoint3d, CreateMarkerDefinition());
                btr.AppendEntity(br);
                trans.AddNewlyCreatedDBObject(br,true);
                trans.Commit();
            }

            // Read after the transaction has been disposed; the id value was assigned when the
            // reference was appended.
            return br.ObjectId;
        }
        #endregion
    }
}
