/*
 * Keeps the single explorer control, one instance of each dialog and the explorer palette in
 * static fields, and offers methods that show them. The Player and constraint dialogs open
 * modeless and the others modal. Each call reuses the same form object, so whatever a dialog held
 * when it was closed is still there when it opens again.
 */
using System.Drawing;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;

namespace MotionAddon
{
public class ACMInterface
{
    /// <summary>
    /// Declared before the dialogs because static initializers run in textual order, and DSimulator
    /// reads this field in its own field initializer; if it were moved lower, DSimulator would
    /// receive null.
    /// </summary>
    public static System.Windows.Forms.UserControl aACMExplorer = new ACMExplorer();
    private static DPlayer DP = new DPlayer();
    private static DSimulationSetting DSS = new DSimulationSetting();
    private static DSimulator DS = new DSimulator();
    private static DAddASMMarker DAASMM = new DAddASMMarker();
    private static DAddPart DAP = new DAddPart();
    private static DAddMarker DAM = new DAddMarker();
    private static DAddJoint DAJ = new DAddJoint();
    private static DAddRevoluteJoint DARJ = new DAddRevoluteJoint();
    private static DAddContraint DAC = new DAddContraint();
    private static DEditMarker DEM = new DEditMarker();
    private static DACMRegistration DACMR = new DACMRegistration();

    private static PaletteSet ps_ACMExplorer = null;

    [CommandMethod("CreateExplorer")]
    public void CreateACMExplorer()
    {
        // The palette set is built only once; later calls from any instance find the static field
        // set and only make the palette visible again.
        if (ps_ACMExplorer != null)
            ps_ACMExplorer.Visible = true;
        else
        {
            ps_ACMExplorer = new Autodesk.AutoCAD.Windows.PaletteSet
                ("Motion Explorer");
            ps_ACMExplorer.Size = new Size(180, 360);
            ps_ACMExplorer.MinimumSize = new Size(180, 360);
            // The palette hosts the shared aACMExplorer control, which is the same object that
            // the dialogs cast to ACMExplorer.
            ps_ACMExplorer.Add("Motion", aACMExplorer);
            ps_ACMExplorer.Visible = true;
            ps_ACMExplorer.Dock = DockSides.Top;
        }
    }

    public void CreatePlayer()
    {
        Application.ShowModelessDialog(DP);
    }

    public void CreateSimulationSettingDialog()
    {
        Application.ShowModalDialog(DSS);
    }

    [CommandMethod("Simulation")]
    public void CreateSimulatorDialog()
    {
        Application.ShowModalDialog(DS);
    }

    public void CreateAddASMMarkerDialog()
    { 
        Application.ShowModalDialog(DAASMM);
    }

    public void CreateAddPartDialog()
    {
        Application.ShowModalDialog(DAP);
    }

    public void CreateAddMarkerDialog()
    {
        Application.ShowModalDialog(DAM);
    }

    public void CreateAddJointDialog()
    {
        Application.ShowModalDialog(DAJ);
    }

    public void CreateInsertNewRevoluteJointDialog()
    {
        Application.ShowModalDialog(DARJ);
    }

    [CommandMethod("AddConstraint")]
    public void CreateAddConstraintDialog()
    {
        Application.ShowModelessDialog(DAC);
    }

    public void CreateEditMarkerDialog()
    {
        Application.ShowModalDialog(DEM);
    }

    public void CreateRegistrationDialog()
    {
        Application.ShowModalDialog(DACMR);
    }


}
}
