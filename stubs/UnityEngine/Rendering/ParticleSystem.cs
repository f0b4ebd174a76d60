// Engine stand-in: UnityEngine.ParticleSystem. No particles are made; it keeps whether it plays and its module settings.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing, prewarm;
        Color startColor = Color.white;

        /// <summary>Plays this system and the ones below it.</summary>
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }

        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }

            public bool prewarm { get { return system.prewarm; } set { system.prewarm = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
