// The rhythm demo's scenes: the song menu and the gameplay.
using UnityEngine;

namespace Example
{
    public static class DemoScenes
    {
        public static void BuildMenu()
        {
        }

        public static void BuildGamePlay()
        {
        }
    }
}
