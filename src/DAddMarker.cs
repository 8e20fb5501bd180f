/*
 * Adds a marker to the part selected in the explorer: the assembly marker dialog (a name; OK asks
 * at the command line for the point where the marker block goes), whose OK adds the marker to
 * that part through the explorer instead.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace MotionAddon
{
public class DAddMarker : DAddASMMarker
{
    public DAddMarker()
    {
        this.Name = "DAddMarker";
        this.Text = "New Marker";
    }

    protected override void AddMarker(string MarkerName, ObjectId MarkerObjectId)
    {
        M_E.AddACMMarker(MarkerName, MarkerObjectId);
    }
}
}
