/*
 * Plays the rarity-raising evolution of a titan while consuming a chosen evolution material. Show
 * loads the dialog prefab from the UI config and calls Evolve on the new dialog. Evolve enqueues
 * the server command and at once applies the next rarity and consumes the material in the local
 * profile. Start then runs PlayEvolution, which shakes and grows the material for EvolveDuration
 * in the pre-evolve view. It then switches to the post-evolve view, tinted and labelled with the
 * rarity. Evolve must run before Start, since the coroutine reads Titan and EvolutionMaterial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using com.torvinex.wolf.config;

public class TitanEvolveDialog : BaseDialog
{
	[SerializeField] private UIScalingSprite TitanSprite;
	
	[SerializeField] private UIScalingSprite EvolutionMaterialSprite;
	
	[SerializeField] private GameObject PreEvolveRoot;
	[SerializeField] private GameObject PostEvolveRoot;
	
	[SerializeField] private GameObject RarityRoot;
	
	[SerializeField] private GameObject MaterialRoot;
	
	[SerializeField] private UILabel RarityLabel;
	[SerializeField] private UILabel FlavourLabel;

	[SerializeField] private ShakeAction MaterialShaker;
	[SerializeField] private float EvolveDuration;
	[SerializeField] private Vector3 EvolveScaleUp;
	[SerializeField] private float EvolveShakeIntensity;
	
	private TitanTemplate Titan;
	private EvolutionMaterialReward EvolutionMaterial;
	
	public static TitanEvolveDialog Show(TitanTemplate template, EvolutionMaterialReward selectedEvolutionMaterial)
	{
		// Returns null when the template, prefab reference, loaded prefab or created dialog is
		// missing, so callers must check.
		if (template != null)
		{
			UnityAsset prefabReference = Config.Shared.uiConfig.evolveTitanDialog;
			if (prefabReference != null)
			{
				UnityEngine.Object prefab = ResourceLoader.Instance.Load(prefabReference);
				if (prefab != null)
				{
					TitanEvolveDialog dialog = RootUI.AddDialogPrefab<TitanEvolveDialog>(prefab);
					if (dialog != null)
					{
						dialog.Evolve(template, selectedEvolutionMaterial);
						return dialog;
					}
				}
			}
		}

		return null;
	}

	public void Evolve(TitanTemplate template, EvolutionMaterialReward selectedEvolutionMaterial)
	{
		Titan = template;
		EvolutionMaterial = selectedEvolutionMaterial;
		// The completion callback passed here does nothing, and the local profile changes below do
		// not wait for the command.
		comms.EvolveTitanCommand.TryCreateAndEnqueue(template, selectedEvolutionMaterial, EnhanceComplete);
		
		UserProfile profile = Session.Instance.Profile;
		PlayerTitans titans = profile.Titans;
		// The rarity is advanced before the animation starts, so PlayEvolution's GetRarity already
		// sees the new rarity.
		Rarity nextRarity = titans.GetNextTitanRarity(Titan);
		titans.SetTitanRarity(Titan, nextRarity);
		
		profile.Inventory.Consume(selectedEvolutionMaterial);
	}
	
	private void EnhanceComplete()
	{
	}
	
	protected override void Start()
	{
		base.Start();

		StartCoroutine(PlayEvolution());
	}
	
	private IEnumerator PlayEvolution()
	{
		GameObjectUtils.SetActiveIfExists(PreEvolveRoot, true);
		GameObjectUtils.SetActiveIfExists(PostEvolveRoot, false);

		// This is therefore the post-evolution rarity; its max level fills "[level]", and its
		// colour and name appear at the end.
		Rarity rarity = TitanUtils.GetRarity(Titan);
		
		Dictionary<string, string> keyVal = new Dictionary<string, string>()
		{
			{"titan", Lang.Tran(Titan.name)},
			{"level", rarity.maxTitanLevelRange.max.ToString()},
			{"material", ConfigUtils.GetName(EvolutionMaterial)}
		};
		
		Dialog.Title = Lang.Tran("titan-evolve-title-before", "Ascending Ancient").ToUpper();
		FlavourLabel.text = Lang.Tran("titan-evolve-consuming", keyVal, "[titan] is consuming the [material]").ToUpper();

		// A configured evolution prefab is instantiated under MaterialRoot at three times scale;
		// otherwise the plain UI image is loaded into EvolutionMaterialSprite.
		UnityAsset uiImage = ConfigUtils.GetEvoPrefab(EvolutionMaterial);
		if (uiImage != null)
		{
			GameObject go = ResourceLoader.Instance.LoadInto(MaterialRoot.transform, uiImage);
			go.transform.localScale = Vector3.one * 3;
		}
		else
		{
			ResourceLoader.Instance.LoadInto(EvolutionMaterialSprite, ConfigUtils.GetUiImage(EvolutionMaterial));
		}
		
		ResourceLoader.Instance.LoadInto(TitanSprite, Titan.largePortrait);
		
		// Both tweens use quadratic ease-in over EvolveDuration, so they finish as the wait below
		// ends.
		HOTween.To(MaterialShaker, EvolveDuration, "ShakeIntensity", EvolveShakeIntensity, false, EaseType.EaseInQuad, 0.0f);
		HOTween.To(EvolutionMaterialSprite.cachedTransform, EvolveDuration, "localScale", EvolveScaleUp, false, EaseType.EaseInQuad, 0.0f);

		Sound.PostEvent("primus_fusion");

		yield return new WaitForSeconds(EvolveDuration);

		GameObjectUtils.SetActiveIfExists(PreEvolveRoot, false);
		GameObjectUtils.SetActiveIfExists(PostEvolveRoot, true);

		// Each UISprite found under RarityRoot is tinted with the rarity's hex colour.
		UISprite[] sprites = RarityRoot.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.color = StringUtils.GetColorFromHexString(rarity.colour);
		}

		Dialog.Title = Lang.Tran("titan-evolve-title-after", "Ascension Complete").ToUpper();
		FlavourLabel.text = Lang.Tran("titan-evolve-consumed", keyVal, "[titan] can be enhanced up to level [level]").ToUpper();
		RarityLabel.text = Lang.Tran(rarity.name).ToUpper();
	}
}
