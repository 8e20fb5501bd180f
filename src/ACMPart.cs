/*
 * Groups one part's name and drawing ObjectId with its INMotion part and mass-marker objects, plus
 * two untyped lists for markers and per-step position, rotation, velocity and acceleration data.
 * Both constructors create the two lists, so they start empty rather than null.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using INMotion2010a;

namespace MotionAddon
{
    public class ACMPart
    {
        #region Private Field 

        private string _Name;
        private ObjectId _ID;
        private CSMPart _CSMPart;
        private CSMMassMarker _CSMMassMarker;
        
        #endregion

        /// <summary>
        /// Untyped list. The types of its elements are decided by the code that fills it and are
        /// not checked here.
        /// </summary>
        public ArrayList cACMMarker;
        public ArrayList cPosRotMatVelAccData;

        #region Constructor 

        public ACMPart()
        {
            cACMMarker = new ArrayList();
            cPosRotMatVelAccData = new ArrayList();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so both lists exist before the name and
        /// id are stored.
        /// </summary>
        public ACMPart(string PartName, ObjectId ObjectID) : this()
        {
            _Name = PartName;
            _ID = ObjectID;
        }

        #endregion

        #region Properties
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public ObjectId ObjectID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public CSMPart aCSMPart
        {
            get { return _CSMPart; }
            set { _CSMPart = value; }
        }

        public CSMMassMarker aCSMMassMarker
        {
            get { return _CSMMassMarker; }
            set { _CSMMassMarker = value; }
        }

        #endregion
    }
}
