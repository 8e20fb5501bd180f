/*
 * Drawing commands AB, AC and AD rotate one shared box solid. The solid is created on first use by
 * ManipulateObject.CreateSolid and kept in a static field across commands. Each rotation step
 * reopens the solid by ObjectId in a new transaction, upgrades it for write, applies a rotation
 * matrix and commits. Every step is therefore a separate committed change to the drawing.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace MotionAddon
{
    class MotionEngine
    {
        /// <summary>
        /// Static, so the same solid persists between command invocations and across instances of
        /// the class.
        /// </summary>
        private static Solid3d test = null;

        [CommandMethod("AB")]
        public void AB()
        {
            // The first command to run creates the box; later commands reuse it.
            if (test == null) test = ManipulateObject.CreateSolid();
            if (test != null)
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Replaces the stored reference with the object opened in this transaction, so
                    // the transform is made through this transaction.
                    test = (Solid3d)tr.GetObject(test.ObjectId, OpenMode.ForRead);
                    if (!test.IsWriteEnabled)
                        test.UpgradeOpen();

                    // The vector from (-3,4,0) to (-3,-4,0) is (0,-8,0): an axis parallel to Y,
                    // pointing in the negative Y direction, through x = -3.
                    Vector3d direction = (new Point3d(-3.0, 4.0, 0.0).GetVectorTo(new Point3d(-3, -4.0, 0.0)));

                    // 0.5236 rad is about 30 degrees, applied once per AB command about the axis
                    // through (-3,4,0).
                    test.TransformBy(Matrix3d.Rotation(0.5236, direction, new Point3d(-3.0, 4.0, 0.0)));
                    tr.Commit();
                }
            }
        }


        [CommandMethod("AC")]
        public void AC()
        {
            if (test == null) test = ManipulateObject.CreateSolid();
            // 359 steps of 0.0175 rad (about 1.003 degrees each) total about 6.28 rad, close to
            // one full turn.
            for (int i = 0; i < 359; i++)
            {
                if (test != null)
                {
                    Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        test = (Solid3d)tr.GetObject(test.ObjectId, OpenMode.ForRead);
                        if (!test.IsWriteEnabled)
                            test.UpgradeOpen();

                        // The vector (0,-8,0) from (0,4,0) gives an axis along Y through that
                        // point, so the cube turns about the Y axis.
                        Vector3d direction = (new Point3d(0, 4.0, 0.0).GetVectorTo(new Point3d(0, -4.0, 0.0)));


                        test.TransformBy(Matrix3d.Rotation(0.0175, direction, new Point3d(0.0, 4.0, 0.0)));
                        tr.Commit();
                    }

                }
            }
        }


        [CommandMethod("AD")]//Rotate forward then back
        public void AD()
        {
            if (test == null) test = ManipulateObject.CreateSolid();
            // 180 forward steps of 0.0175 rad total 3.15 rad, just over half a turn.
            for (int i = 0; i < 180; i++)
            {
                if (test != null)
                {
                    Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        test = (Solid3d)tr.GetObject(test.ObjectId, OpenMode.ForRead);
                        if (!test.IsWriteEnabled)
                            test.UpgradeOpen();

                        Vector3d direction = (new Point3d(0, 4.0, 0.0).GetVectorTo(new Point3d(0, -4.0, 0.0)));


                        test.TransformBy(Matrix3d.Rotation(0.0175, direction, new Point3d(0.0, 4.0, 0.0)));
                        tr.Commit();
                    }

                }
            }

            // Applies the negated angle the same number of times, returning the solid to its
            // starting orientation apart from rounding.
            for (int i = 0; i < 180; i++)
            {
                if (test != null)
                {
                    Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                    Database db = doc.Database;

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        test = (Solid3d)tr.GetObject(test.ObjectId, OpenMode.ForRead);
                        if (!test.IsWriteEnabled)
                            test.UpgradeOpen();

                        Vector3d direction = (new Point3d(0, 4.0, 0.0).GetVectorTo(new Point3d(0, -4.0, 0.0)));


                        // Same axis and point as the first loop; only the sign of the angle
                        // differs.
                        test.TransformBy(Matrix3d.Rotation(-0.0175, direction, new Point3d(0.0, 4.0, 0.0)));
                        tr.Commit();
                    }

                }
            }
        }
    }
}
