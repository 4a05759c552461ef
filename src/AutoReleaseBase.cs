/*
 * Ties a Unity resource to a component of type CONTAINERTYPE on the same GameObject and hands the
 * resource back when it is no longer shown. Set releases any previous resource, then stores the
 * new one and applies it through SetOnContainer. Each frame, Update asks ShouldDestroy whether the
 * container has moved on; if so it destroys this behaviour, and OnDestroy then releases the
 * resource to ResourceLoader when an instance exists.
 */
using UnityEngine;

public abstract class AutoReleaseBase<RESOURCETYPE, CONTAINERTYPE> : MonoBehaviour 
	where RESOURCETYPE : UnityEngine.Object
	where CONTAINERTYPE : Component
{
	protected RESOURCETYPE resource;
	protected CONTAINERTYPE container;

	protected abstract void SetOnContainer(CONTAINERTYPE container, RESOURCETYPE resource);
	protected abstract bool ShouldDestroy(CONTAINERTYPE container, RESOURCETYPE resource);
	
	protected void Awake()
	{
		EnsureContainer();
	}
	
	protected void EnsureContainer()
	{
		if (container == null)
		{
			this.container = GetComponent<CONTAINERTYPE>();
		}
	}
	
	public virtual void Set(RESOURCETYPE resource)
	{
		// Release runs first so a replaced resource is returned before the new one is stored; a
		// null or destroyed resource passed in leaves the behaviour holding nothing.
		Release();
		
		if (!this.container)
		{
			this.container = GetComponent<CONTAINERTYPE>();
		}
		
		// Unity's bool conversion on Object is false for both null and destroyed objects.
		if (resource)
		{
			this.resource = resource;
			SetOnContainer(this.container, resource);
		}
	}
	
	protected virtual void Update()
	{
		if (this.container != null && ShouldDestroy(this.container, resource))
		{
			Destroy(this);
		}
	}
	
	protected void Release()
	{
		if (resource != null)
		{
			OnRelease(container, resource);
			resource = null;
		}
	}

	private void OnDestroy()
	{
		Release();
	}

	protected virtual void OnRelease(CONTAINERTYPE container, RESOURCETYPE resource) {
		if(ResourceLoader.HasInstance()) {
			ResourceLoader.Instance.Release(resource);
		}
	}
}
