// Stand-in for UnityEngine.ParticleSystem (the engine is absent here): a plain holder that plays
// for its duration of game time; no particle is simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float startedAt = float.NegativeInfinity;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; }
        readonly ModuleData modules = new ModuleData();
        public bool isPlaying { get { return loop ? startedAt > float.NegativeInfinity : Time.time < startedAt + duration; } }
        public int maxParticles { get; set; } = 1000;
        public ShapeModule shape { get { return new ShapeModule(modules); } }
        public EmissionModule emission { get { return new EmissionModule(modules); } }
        /// <summary>The playback position in seconds; setting it moves the start.</summary>
        public float time
        {
            get { return isPlaying ? Time.time - startedAt : 0f; }
            set { if (isPlaying) startedAt = Time.time - value; }
        }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = float.NegativeInfinity; }

        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
            public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
        }

        internal class ModuleData
        {
            public bool emissionEnabled = true;
            public Burst[] bursts = new Burst[0];
            public Vector3 box = Vector3.one;
        }

        /// <summary>A view on the system's emission settings, as in the engine.</summary>
        public struct EmissionModule
        {
            readonly ModuleData data;
            internal EmissionModule(ModuleData data) { this.data = data; }
            public bool enabled { get { return data.emissionEnabled; } set { data.emissionEnabled = value; } }
            public void SetBursts(Burst[] bursts) { data.bursts = bursts; }
        }

        /// <summary>A view on the system's emission shape, as in the engine.</summary>
        public struct ShapeModule
        {
            readonly ModuleData data;
            internal ShapeModule(ModuleData data) { this.data = data; }
            public Vector3 box { get { return data.box; } set { data.box = value; } }
        }
    }
}
