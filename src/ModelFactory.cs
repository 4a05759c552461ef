/*
 * Keeps one Pool of pre-made instances per template and hands models out from it, falling back to
 * fresh instances when a pool's policy allows. AllocateModels builds a pool, bakes its instances'
 * skinned meshes into combined batches through MeshBaker, then parks the instances inactive and
 * offscreen. Clear destroys pools and batches by template or by tag. Both dictionaries gain and
 * lose the same keys together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class ModelFactory : MonoBehaviour 
{
	private Dictionary<GameObject, Pool> templatesToPools;
	private Dictionary<GameObject, GameObject[]> templatesToBatches;
	private MeshBaker meshBaker;
	private Transform batchesNode;
	private Transform poolsNode;
	private bool isAllocating;

	private void Awake () 
	{
		templatesToPools = new Dictionary<GameObject, Pool>(50);
		templatesToBatches = new Dictionary<GameObject, GameObject[]>(50);
		meshBaker = new MeshBaker();
		batchesNode = new GameObject("Batches").transform;
		batchesNode.parent = transform;
		poolsNode = new GameObject("Pools").transform;
		poolsNode.parent = transform;

		// UV is always baked, and normals are added only at high lighting detail.
		meshBaker.AttributesToBake =  MeshBaker.Attributes.UV;
		if (WolfDevice.LightingLOD == ELODLevel.High) 
		{
			meshBaker.AttributesToBake |= MeshBaker.Attributes.Normal;
		}
	}
	
	public Model GetModel(GameObject template, Vector3? pos = null)
	{
		Model model = null;
		Pool pool;
		if (templatesToPools.TryGetValue(template, out pool) && pool.NumInstancesLeft > 0)
		{
			PooledObject pooledObj = pool.Get();
			ReactivatePooledModel(pooledObj);
			model = pooledObj.GetComponent<Model>();
			if (pos != null)
			{
				pooledObj.transform.position = (Vector3)pos;
			}
		} 
		else 
		{
			// Here pool is null when the template has no pool. An empty pool not set to create new
			// instances makes this return null. New instances are parented to the factory and are
			// not pooled.
			bool generateNew = pool == null || pool.EmptyPoolPolicy == Pool.EEmptyPoolPolicy.CreateNewInstance;
			if (generateNew)
			{
				GameObject instance = (GameObject)Instantiate(template, pos ?? Vector3.zero, template.transform.rotation);
				instance.transform.parent = transform;
				model = instance.AddComponent<Model>();
			}
		}

		return model;
	}

	public Coroutine AllocateModels(GameObject template, int count, string poolTag, 
		Pool.EEmptyPoolPolicy emptyPoolPolicy = Pool.EEmptyPoolPolicy.CreateNewInstance,
		Action<PooledObject> pooledInstanceConstructor = null)
	{
		// The coroutine body has no yield return, so the whole allocation finishes inside this
		// StartCoroutine call.
		return StartCoroutine(AllocateModels_Coroutine(template, count, poolTag, emptyPoolPolicy, pooledInstanceConstructor));
	}

	private IEnumerator AllocateModels_Coroutine(GameObject template, int count, string poolTag, Pool.EEmptyPoolPolicy emptyPoolPolicy, Action<PooledObject> pooledInstanceConstructor)
	{
		if (!GameFeatures.Instance.Display_UsePooling) 
		{
			yield break;
		}

		if (isAllocating) 
		{
			Logger.Error(26, "You must wait for AllocateModels to finish before calling it again");
			yield break;
		}

		if (count <= 0) 
		{
			Logger.Error(26, "ModelFactory.AllocateModels: Count must be greater than 0");
			yield break;
		}

		int existingCount = GetCountAllocatedForModel(template);
		// Requesting 3 when 5 exist is skipped. Requesting 8 destroys the 5 and builds 8, and that
		// Clear also keeps the Add calls below from hitting an existing key.
		if (existingCount >= count) 
		{
			Logger.Debug(string.Format("ModelFactory.AllocateModels: Models for '{0}' are already allocated with higher count. Skipping.", template.name));
			yield break;
		}

		Clear(template);

		isAllocating = true;

		List<GameObject> instances = new List<GameObject>();

		GameObject poolHolder = new GameObject(template.name)
		{
			transform = {parent = poolsNode}
		};

		Pool pool = poolHolder.AddComponent<Pool>();
		pool.EmptyPoolPolicy = emptyPoolPolicy;

		// Each new instance gets a Model, goes back to the inactive offscreen state whenever
		// released, and is collected for baking.
		pool.Allocate(template, count, instance => 
			{
				instance.gameObject.AddComponent<Model>();
				instance.OnReleased += DeactivatePooledModel;
				instances.Add(instance.gameObject);
				if (pooledInstanceConstructor != null)
				{
					pooledInstanceConstructor(instance);
				}
			}
		);		

		AppendTagToName(pool, poolTag);
		templatesToPools.Add(template, pool);

		GameObject[] batches = meshBaker.Bake(instances);
		foreach (GameObject batch in batches) 
		{
			AppendTagToName(batch, poolTag);
			batch.transform.parent = batchesNode;
		}
		templatesToBatches.Add(template, batches);

		// Deactivation comes after baking because Bake's GetComponentsInChildren calls skip
		// inactive objects by default.
		foreach (GameObject instance in instances) 
		{
			DeactivatePooledModel(instance.GetComponent<PooledObject>());
		}

		isAllocating = false;
	}

	public void Clear(string tag) 
	{
		// This matches pools whose name ends with the tag's hash code, as appended by
		// AppendTagToName.
		Clear(a => MatchesTag(templatesToPools[a], tag));
	}

	public void Clear (GameObject template) 
	{
		Clear(a => a == template);
	}

	private void Clear (Predicate<GameObject> predicate) 
	{
		List<GameObject> toRemove = new List<GameObject>();
		foreach (KeyValuePair<GameObject, Pool> kvp in templatesToPools) 
		{
			Pool pool = kvp.Value;
			if (predicate(kvp.Key)) 
			{
				foreach (GameObject batch in templatesToBatches[kvp.Key]) 
				{
					Destroy(batch);
				}
				Destroy(pool.gameObject);
				toRemove.Add(kvp.Key);
			}
		}
		// Removal waits until enumeration ends, since changing a Dictionary while iterating it
		// throws.
		toRemove.ForEach(a => 
			{
				templatesToPools.Remove(a);
				templatesToBatches.Remove(a);
			});
	}

	private bool MatchesTag(UnityEngine.Object element, string tag)
	{
		string hash = tag.GetHashCode().ToString();
		return element.name.EndsWith(hash);
	}

	private void AppendTagToName(UnityEngine.Object element, string poolTag)
	{
		if(!string.IsNullOrEmpty(poolTag))
		{
			element.name += poolTag.GetHashCode();
		}
	}

	private void ReactivatePooledModel(PooledObject instance)
	{
		// This reverses DeactivatePooledModel, and GetModel applies any position afterward.
		instance.gameObject.SetActive(true);
		Animation[] animations = instance.GetComponentsInChildren<Animation>();
		foreach (Animation anim in animations) 
		{
			anim.enabled = true;
		}	
	}

	private void DeactivatePooledModel(PooledObject instance){
		instance.transform.position = Constants.OFFSCREEN_LOCATION; // Scheduling pooled object to offscreen as well
		Animation[] animations = instance.GetComponentsInChildren<Animation>();
		foreach (Animation anim in animations) 
		{
			anim.enabled = false;
		}
		instance.gameObject.SetActive(false);
	}

	public bool IsModelAllocated(GameObject template)
	{
		// A null or destroyed template gives false.
		return template && templatesToPools.ContainsKey(template);
	}

	public int GetCountAllocatedForModel(GameObject template)
	{
		int count = 0;
		Pool pool;
		if (templatesToPools.TryGetValue(template, out pool))
		{
			count = pool.Count;
		}
		return count;
	}
}
