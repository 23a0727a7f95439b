// Stand-in for the Unity engine: Physics queries; a ray (or a thick one) hits the enabled colliders of active
// objects on the layers asked for, nearest first. Layers: the built-in ones and those the project's settings name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Every hit of the ray thickened by _radius within _maxDistance on _layerMask, nearest first.
        static List<RaycastHit> Cast(Ray _ray, float _radius, float _maxDistance, int _layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                Vector3 normal;
                if (collider.enabled && (_layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.Cast(_ray, _radius, out distance, out normal) && distance <= _maxDistance)
                    hits.Add(new RaycastHit { point = _ray.GetPoint(distance), normal = normal, distance = distance, collider = collider });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> _hits, out RaycastHit _hitInfo)
        {
            _hitInfo = _hits.Count > 0 ? _hits[0] : default(RaycastHit);
            return _hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction)); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray) { return Raycast(ray, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First(Cast(ray, 0f, maxDistance, layerMask), out hitInfo); }
        /// <summary>
        /// Hits come sorted nearest first here, while Unity documents no order for RaycastAll
        /// results.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, 0f, maxDistance, DefaultRaycastLayers).ToArray(); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return SphereCast(new Ray(origin, direction), radius, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { return First(Cast(ray, radius, maxDistance, layerMask), out hitInfo); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // The built-in layers, then the project's own (its settings give them from 8 on): those the game's code names.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor", "Player", "Enemy" };
        public static int NameToLayer(string layerName)
        {
            // Only the names in s_Names resolve here. Any other name gives -1, as Unity gives for
            // a name no layer has, but layers named in a real project's settings beyond these are
            // unknown to this stub.
            int i = System.Array.IndexOf(s_Names, layerName);
            return string.IsNullOrEmpty(layerName) ? -1 : i;
        }
    }
}
