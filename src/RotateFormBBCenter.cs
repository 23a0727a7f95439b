/*
 * Moves an object so the centre of its renderer bounds lands on the pivot, pushes it along z to
 * set how much of the main camera's view height it fills, and then spins it about a vertical axis
 * through that centre every frame. Start applies the initial rotation before centring, so the
 * bounds that are measured belong to the rotated object.
 */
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

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
        this.target.eulerAngles = this.initialRotation;
        this.CenterObject(this.target);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        // Turns 30 degrees per second around world up, pivoting on the centre that CenterObject
        // stored.
        this.target.RotateAround(this.rotatePosition, Vector3.up, 30f * Time.deltaTime);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CenterObject(Transform _target)
    {
        Renderer component = _target.GetComponent<Renderer>();
        Vector3 center = component.bounds.center;
        Vector3 offset = _target.transform.position;
        // offset runs from the bounds centre to the transform's position, so adding any point to
        // it puts the bounds centre on that point.
        offset -= center;
        _target.transform.position = offset + this.rotateCenter.position;
        float viewportHeight = Camera.main.WorldToViewportPoint(component.bounds.max).y;
        viewportHeight -= Camera.main.WorldToViewportPoint(component.bounds.min).y;
        float distance = Vector3.Distance(offset, Camera.main.transform.position);
        float sizeRatio = viewportHeight / this.desiredSizeOnScreen;
        // Example: bounds spanning 0.5 of the viewport height, desiredSizeOnScreen 1 and distance
        // 10 give ratio 0.5 and zOffset 5.
        float zOffset = distance * sizeRatio;
        offset.z = Camera.main.transform.position.z + zOffset;
        _target.transform.position = offset + this.rotateCenter.position;
        this.rotatePosition = component.bounds.center;
    }
}
