// Stand-in for the Unity engine: colliders and Rigidbody; a box collider's shape takes rays (no simulation).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Where a ray, thickened by _radius, first enters this collider's shape: its distance and normal. A shapeless collider takes none.</summary>
        internal virtual bool Cast(Ray _ray, float _radius, out float _distance, out Vector3 _normal)
        {
            _distance = 0f;
            _normal = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        // Serialized as Unity does (a prefab's data names them).
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }

        // The ray in the box's own space: a slab test on each axis; the distance along the ray is the same in both spaces.
        internal override bool Cast(Ray _ray, float _radius, out float _distance, out Vector3 _normal)
        {
            Vector3 origin = transform.InverseTransformPoint(_ray.origin);
            Vector3 direction = transform.InverseTransformPoint(_ray.origin + _ray.direction) - origin;
            Vector3 scale = transform.lossyScale;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float half = Mathf.Abs(size[i]) * 0.5f + (scale[i] == 0f ? 0f : _radius / Mathf.Abs(scale[i]));
                float low = center[i] - half - origin[i], high = center[i] + half - origin[i];
                if (direction[i] == 0f)
                {
                    if (low > 0f || high < 0f) { enter = float.PositiveInfinity; break; }
                    continue;
                }
                float t0 = low / direction[i], t1 = high / direction[i];
                if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
                if (t0 > enter) { enter = t0; axis = i; }
                exit = Mathf.Min(exit, t1);
            }
            _distance = enter;
            Vector3 local = Vector3.zero;
            local[axis] = -Mathf.Sign(direction[axis]);
            _normal = transform.TransformDirection(local);
            return enter >= 0f && enter <= exit && !float.IsInfinity(enter);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }
}
