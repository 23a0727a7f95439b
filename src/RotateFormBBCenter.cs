using System.Runtime.CompilerServices;
using UnityEngine;

public partial class RotateFormBBCenter : MonoBehaviour
{
    /// <summary>The object turned around its bounds' centre.</summary>
    public Transform target;
    public Transform rotateCenter;
    public Vector3 initialRotation;
    /// <summary>Size the object is scaled to, in screen units.</summary>
    public float desiredSizeOnScreen = 1f;

    private Vector3 rotatePosition;

    /// <summary>
    /// Re-centres the target on rotateCenter first, then pushes it along z so its bounds fill
    /// desiredSizeOnScreen of the viewport height.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        this.target.eulerAngles = this.initialRotation;
        this.CenterObject(this.target);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Spins 30 degrees per second around the stored bounds centre, so a full turn takes 12
        // seconds.
        this.target.RotateAround(this.rotatePosition, Vector3.up, 30f * Time.deltaTime);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CenterObject(Transform _target)
    {
        Renderer component = _target.GetComponent<Renderer>();
        Bounds bounds = component.bounds;
        Vector3 center = bounds.center;
        Vector3 vector = _target.transform.position;
        vector -= center;
        _target.transform.position = vector + this.rotateCenter.position;
        Bounds bounds2 = component.bounds;
        Vector3 vector2 = Camera.main.WorldToViewportPoint(bounds2.max);
        float num = vector2.y;
        Bounds bounds4 = component.bounds;
        Vector3 vector3 = Camera.main.WorldToViewportPoint(bounds4.min);
        float num6 = vector3.y;
        num = num - num6;
        float num3 = Vector3.Distance(vector, Camera.main.transform.position);
        // Ratio of current viewport height to the wanted share; e.g. 0.6 / 0.3 = 2 doubles the
        // distance, halving the on-screen size.
        float num2 = num / this.desiredSizeOnScreen;
        float num5 = num3 * num2;
        Vector3 position = Camera.main.transform.position;
        // Only z changes, so the object keeps its centred x and y while moving away from or toward
        // the camera.
        vector.z = position.z + num5;
        _target.transform.position = vector + this.rotateCenter.position;
        Bounds bounds3 = component.bounds;
        this.rotatePosition = bounds3.center;
    }
}
