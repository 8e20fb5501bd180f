/*
 * Holds one marker's name, owning part name, drawing object id and solver-side CSMMarker. The
 * properties only store and return values with no checks, so a new instance has null strings,
 * ObjectId.Null and no CSMMarker.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using INMotion2010a;

namespace MotionAddon
{
public class ACMMarker
{
    private string _Name;
    private string _PartName;
    private ObjectId _ID;
    private CSMMarker _CSMMarker;

    public ACMMarker()
    {
    }

    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }
    public string PartName
    {
        get { return _PartName; }
        set { _PartName = value; }
    }
    public ObjectId ObjectID
    {
        get { return _ID; }
        set { _ID = value; }
    }
    public CSMMarker aCSMMarker
    {
        get { return _CSMMarker; }
        set { _CSMMarker = value; }
    }
}
}
