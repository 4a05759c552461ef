/*
 * Drives a projectile entity's view. It starts at the entity's view position, aimed at its target.
 * Each frame it eases toward the entity's current view position and turns along its motion. With
 * fade-out on, it listens for the entity's Removed event, then stops particles, fades its sprites
 * and destroys itself, so in that mode it reports itself as not removable.
 */
using UnityEngine;
using Holoville.HOTween;

public class ArrowProjectile : ViewComponent 
{        
	[SerializeField] private bool FadeOutAtEnd ;
	[SerializeField] private float LerpFactor = 0.5f;
    [SerializeField] private SpriteRenderer[] ArrowSprites;

	private Transform t;

	private void Awake () 
	{
		t = transform;
        // Low-performance devices never fade, so the projectile then counts as removable.
        if (FadeOutAtEnd && WolfDevice.IsLowPerformance)
        {
            FadeOutAtEnd = false;
        }
    }

	public override void OnInit () 
	{
		base.OnInit();
		if (Entity != null && Entity.TargetEntity != null) 
		{
			FaceDirection(Entity.TargetEntity.ViewPosition - t.position);
		}
		if (Entity != null && ! Entity.IsRemoved) 
		{
			t.position = Entity.ViewPosition;
		}
		if (FadeOutAtEnd) 
		{
			Entity.Removed += HandleRemoved;
		}
	}

	private void Update () 
	{
		if (Entity != null && ! Entity.IsRemoved) 
		{
			// This is the fraction of the remaining gap closed per frame, compounded by time
			// scale: LerpFactor 0.5 gives 0.5 at scale 1 and 0.75 at scale 2.
			float delta = 1 - Mathf.Pow(1 - LerpFactor, Time.timeScale);
			Vector3 direction = (Entity.ViewPosition - t.position) * delta;
			if (direction != Vector3.zero) 
			{
				t.position += direction;
				FaceDirection(direction);
			}
		}
	}

	private void FaceDirection (Vector3 direction) 
	{
		t.rotation = Quaternion.LookRotation(direction, Vector3.up);
		t.Rotate(Vector3.left, 90, Space.Self);
	}

	public override bool Removable 
	{
		get { return ! FadeOutAtEnd; }
	}

	public override void OnRelease () 
	{
		base.OnRelease();
		if (Entity != null && FadeOutAtEnd) 
		{
			Entity.Removed -= HandleRemoved;
		}
	}

    private void HandleRemoved(TileEntity entity) 
	{   
        if (FadeOutAtEnd) 
		{
			ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in ps) 
			{
				p.enableEmission = false;
			}
			if (ArrowSprites != null) 
			{
				foreach (SpriteRenderer spriteRenderer in ArrowSprites)
			    {
                    if (spriteRenderer)
                    {
                        // Each sprite fades to transparent white over one second with no delay.
                        HOTween.To(spriteRenderer, 1, "color", new Color(1,1,1,0), false, EaseType.EaseInQuart, 0);
                    }
			    }			    
			}
			if (ParentView)
			{
				// The 1.1 seconds covers the one-second fade plus a margin. The parent view is
				// destroyed when one exists, otherwise this object.
				Destroy(ParentView.gameObject, 1.1f); 
			}
			else
			{
				Destroy(gameObject, 1.1f);
			}
		}
	}
}
