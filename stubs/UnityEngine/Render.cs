// Stand-in for UnityEngine's renderers, Sprite, Material, Light, ParticleSystem and Gizmos. Nothing is drawn:
// they keep what the scripts set (colour, sprite, sorting, enabled) and give bounds.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material material
        {
            get => mat ??= new Material();
            set => mat = value;
        }

        // Local box at the transform, scaled by lossyScale (rotation ignored): a unit square unless a sprite says otherwise.
        protected virtual Bounds localBounds => new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        public Bounds bounds
        {
            get
            {
                Bounds b = localBounds;
                Vector3 p = transform.position, s = transform.lossyScale, c = b.center, z = b.size;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z + c.z * s.z),
                    new Vector3(System.Math.Abs(z.x * s.x), System.Math.Abs(z.y * s.y), System.Math.Abs(z.z * s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        protected override Bounds localBounds => sprite != null ? sprite.bounds : base.localBounds;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        // A blank placeholder sprite is one unit square around its pivot.
        public Bounds bounds { get; private set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
            return new Sprite
            {
                bounds = new Bounds(new Vector3((0.5f - pivot.x) * w, (0.5f - pivot.y) * h, 0f), new Vector3(w, h, 0f))
            };
        }
    }

    public class Material : Object
    {
        // Unset, as in Unity; the host gives the eraser material a placeholder Texture2D of the size it wants.
        public Texture mainTexture { get; set; }
        public int passCount => 1;
        public void SetFloat(string name, float value) { }
        public bool SetPass(int pass) => true;
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    // Play lasts one second of game time (a short burst), or until Stop.
    public sealed class ParticleSystem : Component
    {
        const float burst = 1f;
        float playUntil = float.NegativeInfinity;
        public bool isPlaying => Time.time < playUntil;
        public bool isStopped => !isPlaying;
        public void Play() => playUntil = Time.time + burst;
        public void Stop() => playUntil = float.NegativeInfinity;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
