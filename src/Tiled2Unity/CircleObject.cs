/*
 * Declares CircleObject as a TmxObject subtype that adds no members of its own.
 */
namespace Tiled2Unity
{
    public class CircleObject : TmxObject
    {
        public CircleObject()
        {

        }
    }
}
