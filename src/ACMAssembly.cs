/*
 * Holds one assembly's data for the add-on: a name, links to a CSMAssembly, an ACMSimulation and
 * an ACMMarker, and four untyped ArrayList containers for parts, markers, joints and motion
 * elements. The constructor creates all four lists, so callers can add to them at once without
 * null checks, while the three reference properties and the name stay null until assigned.
 */
using System.Collections;
using INMotion2010a;

namespace MotionAddon
{
    public class ACMAssembly
    {
        /// <summary>
        /// Allocates the four containers. ArrayList is untyped, so nothing stops an object of the
        /// wrong kind from being added to any of them.
        /// </summary>
        public ACMAssembly ()
        {
            cACMPart = new ArrayList();
            cACMMarker = new ArrayList();
            cACMJoint = new ArrayList();
            cACMMotion = new ArrayList();
        }
        #region Private members
        private string _Name = null;
        private CSMAssembly _CSMAssembly;
        private ACMSimulation _ACMSimulation = null;
        private ACMMarker _ASMCSMMarker = null;
        #endregion

        #region Public Members
        public string Name { get { return _Name; } set { _Name = value; } }
        public ACMSimulation aACMSimulation { get { return _ACMSimulation; } set { _ACMSimulation = value; } }
        public CSMAssembly aCSMAssembly { get { return _CSMAssembly; } set { _CSMAssembly = value; } }
        public ACMMarker aASMCSMMarker { get { return _ASMCSMMarker; } set { _ASMCSMMarker = value; } }
        #endregion

        /// <summary> Container of parts (ACMPart) </summary>
        public System.Collections.ArrayList cACMPart;
        /// <summary> Container of Marker (ACMMarker) </summary>
        public System.Collections.ArrayList cACMMarker;
        /// <summary> Container of joints (ACMJoint) </summary>
        public System.Collections.ArrayList cACMJoint;
        /// <summary> Container of Motion elements (ACMMotion) </summary>
        public System.Collections.ArrayList cACMMotion;
    }
}
