/*
 * Loads sound add-on prefabs into the Fabric hierarchy once a session profile exists. For each
 * configured entry it waits until the asset's bundle and Sound.FabricRoot are ready. It then
 * either applies the entry at once or hands it to Sound for a later music refresh. GetGuids
 * reports the configured asset ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

public class AudioStreamer : GuidReferencer
{
	[System.Serializable]
	public class AddOnConfig
	{
		/// <summary>
		/// Parent is where the add-on attaches, or, with Replace set, the transform it takes the
		/// place of.
		/// </summary>
		[SerializeField]
		public Transform Parent;
		[SerializeField]
		public string AddOnGuid;
		[SerializeField]
		public bool Replace;
		[SerializeField]
		public bool DoMusicRefresh;
	}
	
	[SerializeField]
	public AddOnConfig[] configs;

	private void Start()
	{
		StartCoroutine(LoadAddOns());
	}

	private IEnumerator LoadAddOns()
	{
		while (!Session.HasProfile)
		{
			yield return null;
		}

		var loadSoundData = Config.Features.soundAssetBundles;
		
		foreach (var loopConfig in configs)
		{
			if (loopConfig.Parent != null && !string.IsNullOrEmpty(loopConfig.AddOnGuid))
			{
				var addOn = Config.GetUnityAssetById(loopConfig.AddOnGuid);

				if (addOn != null)
				{
					// When the sound bundle feature is off, only core add-ons are loaded.
					if (!loadSoundData && !addOn.IsCore())
					{
						Logger.Debug("Not loading audio asset bundle " + addOn.id + " as it is disabled in CMS.");
						continue;
					}
					
					// Polls every frame; an id that never loads keeps the coroutine waiting here.
					while (!ResourceLoader.Instance.IsLoaded(addOn.id))
					{
						yield return null;
					}

					while (!Sound.FabricRoot)
					{
						yield return null;
					}

					if (loopConfig.DoMusicRefresh)
					{
						Sound.RegisterPendingMusicAddOn(loopConfig);
					}
					else
					{
						ApplyConfig(loopConfig);
					}
				}
			}
		}
	}

	public static void ApplyConfig(AudioStreamer.AddOnConfig loopConfig)
	{
		var addOn = Config.GetUnityAssetById(loopConfig.AddOnGuid);
		var prefab = (GameObject)ResourceLoader.Instance.Load(addOn);
		if (prefab != null)
		{
			// With Replace, the add-on attaches under Parent's own parent, and the old Parent
			// object is destroyed.
			var parent = loopConfig.Replace ? loopConfig.Parent.parent : loopConfig.Parent;
			var parentSoundComponent = parent.GetComponent<Fabric.Component>();
			if (loopConfig.Replace)
			{
				var oldDefault = loopConfig.Parent.GetComponent<Fabric.Component>();
				if (oldDefault)
				{
					// Detached from the parent's Fabric component before its GameObject is
					// destroyed.
					parentSoundComponent.RemoveComponent(oldDefault);
				}
				GameObject.Destroy(loopConfig.Parent.gameObject);
			}
			var instance = (GameObject)ResourceLoader.Instantiate(prefab);
			
			var rootTransform = Sound.FabricRoot.transform;
			var lastPath = string.Empty;
			
			// Builds an underscore-joined name path from the parent up to and including
			// FabricRoot. For example, "Music" under "Audio" under root "Root" gives
			// "Root_Audio_Music".
			for (; parent; parent = parent.parent)
			{
				if (lastPath.Length == 0)
				{
					lastPath = parent.gameObject.name;
				}
				else
				{
					lastPath = parent.gameObject.name + "_" + lastPath;
				}

				if (parent == rootTransform)
				{
					break;
				}
			}
			
			Sound.FabricRoot.LoadAsset(instance, lastPath);
		}
	}

	public override List<string> GetGuids()
	{
		var result = new List<string>();
		foreach (var config in configs)
		{
			if (!string.IsNullOrEmpty(config.AddOnGuid))
			{
				result.Add(config.AddOnGuid);
			}
		}
		return result;
	}
}
