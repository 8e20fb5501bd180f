/*
 * Stores one set of simulation settings: a start and end time, the Hout, Hmin and Hmax values, an
 * error tolerance, and the solver-side CSMSimulation object.
 */
using INMotion2010a;

namespace MotionAddon
{
public class ACMSimulation
{
    /// <summary>
    /// All numeric fields start at zero and the setters accept any value, so an ordering such as
    /// Tstart below Tend is not enforced here.
    /// </summary>
    private double _Tstart;
    private double _Tend;
    private double _Hout;
    private double _Hmin;
    private double _Hmax;
    private double _ErrorTolerance;
    private CSMSimulation _CSMSimulation;

    public ACMSimulation()
    {
    }

    public double Tstart
    {
        get { return _Tstart; }
        set { _Tstart = value; }
    }
    public double Tend
    {
        get { return _Tend; }
        set { _Tend = value; }
    }
    public double Hout
    {
        get { return _Hout; }
        set { _Hout = value; }
    }
    public double Hmin
    {
        get { return _Hmin; }
        set { _Hmin = value; }
    }
    public double Hmax
    {
        get { return _Hmax; }
        set { _Hmax = value; }
    }
    public double ErrorTolerance
    {
        get { return _ErrorTolerance; }
        set { _ErrorTolerance = value; }
    }
    public CSMSimulation aCSMSimulation
    {
        get { return _CSMSimulation; }
        set { _CSMSimulation = value; }
    }
}
}
