/*
 * Empty class with only a parameterless constructor, holding no state.
 */
namespace MotionAddon
{
    public class ACMObject
    {
        public ACMObject()
        {
            
        }
    }
}
