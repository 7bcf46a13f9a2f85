// Stand-in for Unity's rendering types (UnityEngine.Renderer, Material, ParticleSystem,
// Canvas, Sprite, Texture2D); the engine can't be had here and nothing is drawn: they keep the state
// the scripts set and read.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;

        internal Material() { }

        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        Material mat;

        // Like Unity's, the first read gives this renderer a material of its own (a clone's renderer
        // shares the original's Material after Instantiate; it copies it here and leaves the original's be).
        public Material material
        {
            get
            {
                if (mat == null)
                    mat = new Material { owner = this };
                else if (mat.owner != this)
                    mat = new Material(mat) { owner = this };
                return mat;
            }
        }
    }

    public class ParticleSystem : Component
    {
        // When each system was added, in simulated time (kept outside the fields, which Instantiate copies).
        static readonly ConditionalWeakTable<ParticleSystem, object> born = new ConditionalWeakTable<ParticleSystem, object>();

        public float duration = 1f;

        public ParticleSystem()
        {
            born.GetValue(this, _ => Time.time);
        }

        public bool isStopped
        {
            get { return Time.time - (float)born.GetValue(this, _ => Time.time) >= duration; }
        }

        internal override void EngineUpdate(float dt)
        {
            born.GetValue(this, _ => Time.time);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        internal Sprite(string name)
        {
            this.name = name;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite("") { texture = texture };
        }
    }
}
