// Stand-in for the Tiled2Unity importer's components: the map's size and export scale, and the base of map objects.
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledMap : MonoBehaviour
    {
        public int MapWidthInPixels;
        public int MapHeightInPixels;
        public float ExportScale = 1;
    }

    public class TmxObject : MonoBehaviour
    {
    }
}
