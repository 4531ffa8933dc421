// Stand-in for the Unity engine: LayerMask with the built-in layers and the game's own layers.
namespace UnityEngine
{
    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "Player": return 8;
                case "Enemy": return 9;
                case "OnlyPlayer": return 10;
                case "ZoneBoss": return 11;
                default: return -1;
            }
        }
    }
}
