// A plain stand-in of Unity's scene loading for running these scripts outside the engine. The start
// registers one builder a build index; a load takes place at the end of the frame (see Engine).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<Action> builders = new List<Action>();
        public static int buildIndex = -1;
        internal static int pending = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }
    }
}
