/*
 * Moves a projectile toward a target fighter at a fixed speed once a target is set, then fires
 * OnCollision on arrival and removes itself. The throw and each hex-cell change along the way are
 * counted in the replay manager's tick count.
 */
using UnityEngine;

public partial class ThrowableObject : MonoBehaviour {

	public delegate void CollisionHanlder(AbstractFighter _target);

	public event CollisionHanlder OnCollision;

	public AbstractFighter target;

    public Settworks.Hexagons.HexCoord currentPoint;

    private Vector3 offsetToAvoidIndeterministicBehaviour;

	public bool IsThrowed { get; private set; }

	public void Throw(AbstractFighter _who, AbstractFighter _target)
	{
        CombatManager.Instance.ReplayManager.IncrementTickCount(this.GetType().FullName + "_Throw");
		target = _target;

		Vector3 direction = _target.GetPoint().Position3D() - _who.GetPoint().Position3D();
        // A 0.1-unit sideways shift, perpendicular to the throw direction on the ground plane. It
        // is applied before every hex lookup so that a point lying on a cell edge resolves to a
        // consistent cell.
        offsetToAvoidIndeterministicBehaviour = Vector3.Cross(direction.normalized,Vector3.up) * 0.1f;
        currentPoint = Settworks.Hexagons.HexCoord.AtPosition(transform.position + offsetToAvoidIndeterministicBehaviour);
        
        // Aims at a point 2 units above the target, then rolls 90 degrees about its own forward
        // axis. Update repeats both steps every frame.
        Vector3 pos = target.MyTransform.position + Vector3.up * 2f;
        transform.LookAt(pos);
        transform.rotation *= Quaternion.AngleAxis(90, Vector3.forward);

        GetComponentInChildren<ParticleSystem>().Play();
		
		IsThrowed = true;
	}
	
	
	
	// Update is called once per frame
	private void Update () {
        if (target != null)
		{
			Vector3 pos = target.MyTransform.position + Vector3.up * 2f;
		    transform.position = Vector3.MoveTowards(transform.position, pos, Time.deltaTime * 30f);

            transform.LookAt(pos);
            transform.rotation *= Quaternion.AngleAxis(90, Vector3.forward);

            var tempHex = Settworks.Hexagons.HexCoord.AtPosition(transform.position + offsetToAvoidIndeterministicBehaviour);
            Vector3 dir = pos - transform.position;
            // Arrival triggers within about 0.32 units, the square root of 0.1.
            if (dir.sqrMagnitude < 0.1f)
            {
                HasArrive();
            }
            else if (currentPoint != tempHex)
            {
                CombatManager.Instance.ReplayManager.IncrementTickCount(this.GetType().FullName + "_MoveUpdate");
                currentPoint = tempHex;
            }
		}
	}

	private void HasArrive()
	{
		if (target != null && OnCollision != null)
		{
			OnCollision(target);
		}
		GetComponentInChildren<Renderer>().enabled = false;
		GetComponentInChildren<ParticleSystem>().Stop(true);
		Destroy(gameObject,1f);
		// Disabling the component stops Update, so HasArrive runs once. The object is destroyed a
		// second later, which leaves time for the stopped particles to fade.
		enabled = false;
        
	}
}
