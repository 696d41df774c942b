// Stand-in for the engine's asset types (Sprite, Texture) that the scripts hold and hand on.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Sprite : Object { }
}
