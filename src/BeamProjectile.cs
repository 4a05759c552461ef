/*
 * Draws an instant beam from a projectile's start to its target. On init it optionally spawns
 * start and end effects, stretches the beam along its local z to the distance between the points
 * and aims it. It then destroys itself after a fixed delay.
 */
using UnityEngine;

public class BeamProjectile : ViewComponent 
{        
	[SerializeField] private Transform beam;
	[SerializeField] private GameObject startPointFx;
	[SerializeField] private GameObject endPointFx;
	private Transform t;
	private EntityProjectile projectile;
	private Vector3 startPos;
	private Vector3 targetPos;
	private Vector3 scale = Vector3.one;
	[SerializeField] private float destroyDelay = 0.33f;

	public override bool Removable
	{
		get { return false; }
	}

	private void Awake ()
	{
	    t = transform;
	}
	
	public override void OnInit () 
	{
		base.OnInit();
		if (Entity != null) 
		{ 
			if (beam == null) 
			{
				// Without an assigned beam child, the whole object is scaled and rotated.
				beam = this.t;
			}

			if (WorldView.Current) 
			{		
				projectile = Entity.FindComponent<EntityProjectile> ();
				if (projectile != null) 
				{					
					startPos = TileViewUtils.ModelToView(projectile.StartPosition);
					targetPos = TileViewUtils.ModelToView(projectile.TargetPosition);	

					// spawn additional effects
					if (startPointFx) 
					{
						GameObject fx = Instantiate (startPointFx, startPos, Quaternion.identity) as GameObject;
						fx.transform.parent = WorldView.Current.EntitiesHolder;
					}
					if (endPointFx) 
					{
						GameObject fx = Instantiate (endPointFx, targetPos, Quaternion.identity) as GameObject;
						fx.transform.parent = WorldView.Current.EntitiesHolder;
					}					
				}

				// If no EntityProjectile was found, both points keep earlier values (zero at
				// first), which gives a zero-length beam.
				Vector3 direction = targetPos - startPos;
				scale.z = direction.magnitude;
				beam.position = startPos;
				beam.localScale = scale;
				beam.LookAt(targetPos, (beam.position - WorldView.Current.Camera.transform.position).normalized);
			}			
		}
		// This is scheduled even without an entity, so the object still goes away after
		// destroyDelay.
		Destroy(base.gameObject, destroyDelay);		
	}
}
