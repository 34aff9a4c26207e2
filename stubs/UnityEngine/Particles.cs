// Stand-in of the Unity engine (not Unity itself): particle systems keep the values set on them
// and whether they play; nothing is emitted or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float duration { get; set; } = 5f;
        ShapeValues shapeValues = new ShapeValues();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public ShapeModule shape => new ShapeModule(this);

        /// <summary>A clone gets its own shape, as each particle system has its own.</summary>
        internal void OwnShape() { shapeValues = new ShapeValues { radius = shapeValues.radius, length = shapeValues.length }; }

        class ShapeValues
        {
            public float radius = 1f, length = 5f;
        }

        public struct ShapeModule
        {
            readonly ShapeValues v;
            internal ShapeModule(ParticleSystem ps) { v = ps.shapeValues; }
            public float radius { get => v.radius; set => v.radius = value; }
            public float length { get => v.length; set => v.length = value; }
        }
    }
}
