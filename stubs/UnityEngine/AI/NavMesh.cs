// Stand-in for the Unity engine: navigation; with no baked mesh every point counts as walkable and agents keep their orders.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// maxDistance and areaMask are ignored: the given point itself is the hit, at distance 0.
        /// Unity instead looks for the nearest mesh point and returns false when none lies within
        /// maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true, distance = 0f };
            return true;
        }
        public static NavMeshTriangulation CalculateTriangulation() { return new NavMeshTriangulation(); }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
        public int[] areas;
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        public Vector3 destination { get { return m_Destination; } set { m_Destination = value; hasPath = true; } }
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float radius { get; set; } = 0.5f;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }
        public void ResetPath() { hasPath = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; }
        public bool carving { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
}
