using INMotion2010a;

namespace MotionAddon
{
    public class ACMJoint
    {
        public ACMJoint()
        { 
        }
        #region Private Members
        private string _Name = null;
        /// <summary>
        /// Markers are held by name only, and nothing here checks that a marker with that name
        /// exists.
        /// </summary>
        private string _MarkerI = null;
        private string _MarkerJ= null;
        private string _JointType = null;
        private CSMRevoluteJoint _CSMRevoluteJoint = null;
        private CSMFixedJoint _CSMFixedJoint = null;
        #endregion

        #region Public Members
        public string Name { get { return _Name; } set { _Name = value;} }
        public string MarkerI { get { return _MarkerI; } set { _MarkerI = value;} }
        public string MarkerJ { get { return _MarkerJ; } set { _MarkerJ = value;} }
        public string JointType { get { return _JointType; } set { _JointType = value;} }
        public CSMRevoluteJoint aCSMRevoluteJoint { get { return _CSMRevoluteJoint; } set { _CSMRevoluteJoint = value;} }
        public CSMFixedJoint aCSMFixedJoint { get { return _CSMFixedJoint; } set { _CSMFixedJoint = value;} }
        #endregion
    }
}
