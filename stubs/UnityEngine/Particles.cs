// Stand-in of the Unity engine (not Unity itself): particle systems keep the values set on them
// and whether they play; nothing is emitted or drawn.
namespace UnityEngine
{
    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float constant) { this.constant = constant; }
        public static implicit operator MinMaxCurve(float f) => new MinMaxCurve(f);
    }

    public struct MinMaxGradient
    {
        public Color color;
        public MinMaxGradient(Color color) { this.color = color; }
        public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
    }

    public enum ParticleSystemShapeType { Sphere, Hemisphere, Cone, Box, Circle, Edge }

    public class ParticleSystem : Component
    {
        bool playing = true;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isPaused { get; private set; }
        public int particleCount => playing ? 1 : 0;
        public float time { get; set; }
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float playbackSpeed { get; set; } = 1f;
        internal ShapeValues shapeValues = new ShapeValues();

        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; isPaused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; isPaused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        internal class ShapeValues
        {
            public float radius = 1f, angle = 25f, arc = 360f, length = 5f;
            public Vector3 scale = Vector3.one, position, rotation;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public bool enabled = true;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value.constant; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value.constant; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value.constant; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value.color; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float simulationSpeed { get => ps.playbackSpeed; set => ps.playbackSpeed = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.enableEmission; set => ps.enableEmission = value; }
            public MinMaxCurve rateOverTime { get => ps.emissionRate; set => ps.emissionRate = value.constant; }
        }

        public struct ShapeModule
        {
            readonly ShapeValues v;
            internal ShapeModule(ParticleSystem ps) { v = ps.shapeValues; }
            public bool enabled { get => v.enabled; set => v.enabled = value; }
            public float radius { get => v.radius; set => v.radius = value; }
            public float angle { get => v.angle; set => v.angle = value; }
            public float arc { get => v.arc; set => v.arc = value; }
            public float length { get => v.length; set => v.length = value; }
            public Vector3 scale { get => v.scale; set => v.scale = value; }
            public Vector3 position { get => v.position; set => v.position = value; }
            public Vector3 rotation { get => v.rotation; set => v.rotation = value; }
            public ParticleSystemShapeType shapeType { get => v.shapeType; set => v.shapeType = value; }
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
