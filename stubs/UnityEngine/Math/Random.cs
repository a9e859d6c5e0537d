// Stand-in for the Unity engine (UnityEngine): Random, backed by System.Random (seedable, repeatable).
namespace UnityEngine
{
    // Seeded afresh at each start, as Unity does; UNITY_RANDOM_SEED names a seed for repeatable runs.
    public static class Random
    {
        static int s_seed = int.TryParse(System.Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out int s) ? s : new System.Random().Next();
        static System.Random rng = new System.Random(s_seed);

        public static int seed { get => s_seed; set { s_seed = value; rng = new System.Random(value); } }
        public static void InitState(int newSeed) { seed = newSeed; }

        /// <summary>Integer range: min inclusive, max exclusive (returns min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Float range: both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        public static Vector3 insideUnitSphere
        {
            get { Vector3 p; do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f); return p; }
        }
        public static Vector2 insideUnitCircle
        {
            get { Vector2 p; do p = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1f); return p; }
        }
        public static Vector3 onUnitSphere
        {
            get { Vector3 p; do p = insideUnitSphere; while (p.sqrMagnitude < 1e-6f); return p.normalized; }
        }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
        public static Quaternion rotationUniform => rotation;
        public static Color ColorHSV() => new Color(value, value, value, 1f);
    }
}
