/*
 * Describes one solid to animate, with its drawing id, a step count in AngleOfRotation, an axis
 * and a base point, and rotates that solid in the drawing one step at a time.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace MotionAddon
{
public class classMovingPart
{
    private string _Name;
    private ObjectId _ID;
    private int _AngleOfRotation;
    private Vector3d _AxisOfRotation;
    private Point3d _BasePoint;

    public classMovingPart()
    {
    }

    public classMovingPart(string ObjectName, ObjectId ObjectID, int AngleOfRotation, Vector3d AxisofRotation, Point3d BasePoint)
    {
        _Name = ObjectName;
        _ID = ObjectID;
        _AngleOfRotation = AngleOfRotation;
        _AxisOfRotation = AxisofRotation;
        _BasePoint = BasePoint;
    }
    public string ObjectName
    {
        get { return _Name; }
        set { _Name = value; }
    }
    public ObjectId ObjectID
    {
        get { return _ID; }
        set { _ID = value; }
    }
    public int AngleOfRotation
    {
        get { return _AngleOfRotation; }
        set { _AngleOfRotation = value; }
    }
    public Vector3d AxisofRotation
    {
        get { return _AxisOfRotation; }
        set { _AxisOfRotation = value; }
    }
    public Point3d BasePoint
    {
        get { return _BasePoint; }
        set { _BasePoint = value; }
    }

    public void MotionThreadFunction()
    {
        try
        {
            // AngleOfRotation counts rotation steps of 0.0175 radians each, so 90 gives 1.575
            // radians in total; zero or a negative value runs no step.
            for (int i = 0; i < AngleOfRotation; i++)
            {
                // Each step opens and commits its own transaction on the project document, so
                // every partial rotation is saved before the next one begins.
                using (Transaction tr = ACMExplorer.ProjectDocument.TransactionManager.StartTransaction())
            {
                // An object that is not a Solid3d makes this cast throw, and the empty catch below
                // then ends all remaining steps without a message.
                Solid3d ObjtoTransform = (Solid3d)tr.GetObject(this.ObjectID, OpenMode.ForWrite);
                if (ObjtoTransform != null)
                {
                    if (ObjtoTransform.IsWriteEnabled == false)
                    {
                        ObjtoTransform.UpgradeOpen();
                    }
                    ObjtoTransform.TransformBy(Matrix3d.Rotation(0.0175, this.AxisofRotation, this.BasePoint));
                }
                tr.Commit();
                }
            }
        }
        catch
        { }
    }
}
}
