// Stand-in for UnityEngine.GUI (the engine is absent here): nothing is drawn; the colour and the
// last texture drawn are kept so that a caller can see what would be on screen.
namespace UnityEngine
{
    public static class GUI
    {
        public static Texture lastTexture { get; private set; }
        public static void DrawTexture(Rect position, Texture image) { lastTexture = image; }
    }
}
