// The car-and-hole game's Main scene as its scene file would hold it.
using UnityEngine;

namespace Example
{
    public static class MainScene
    {
        public static void Build()
        {
        }
    }
}
