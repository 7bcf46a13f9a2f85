// Stand-in for Unity's UnityEngine.Camera, Screen and QualitySettings (the engine can't be had here):
// nothing is drawn; the camera gives rays from its position along its forward.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float[] cullDistances = new float[32];

        // First enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.SceneComponents<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public float[] layerCullDistances
        {
            get { return (float[])(cullDistances ?? new float[32]).Clone(); }
            set
            {
                cullDistances = new float[32];
                if (value != null)
                    System.Array.Copy(value, cullDistances, System.Math.Min(32, value.Length));
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        static Screen()
        {
            Host.OnReset(() => { width = 1280; height = 720; });
        }
    }

    public static class QualitySettings
    {
        static int level;

        static QualitySettings()
        {
            Host.OnReset(() => level = 0);
        }

        public static void SetQualityLevel(int index) { level = index; }

        public static int GetQualityLevel() { return level; }
    }
}
