/*
 * Wraps one CSMRotationalMotion from the solver library; the property stores it unchecked, and it
 * starts as null.
 */
using INMotion2010a;

namespace MotionAddon
{
public class ACMMotion
{
    private CSMRotationalMotion _CSMRotationalMotion;

    public ACMMotion()
    {
    }

    public CSMRotationalMotion aCSMRotationalMotion
    {
        get { return _CSMRotationalMotion; }
        set { _CSMRotationalMotion = value; }
    }
}
}
