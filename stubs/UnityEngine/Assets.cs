// Stand-in for Unity's art assets: blank placeholders that hold their values and draw nothing.
namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
}
