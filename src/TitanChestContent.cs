/*
 * Shows a titan inside a chest by activating the rarity object whose id matches the titan's base
 * rarity. It also loads the titan's portrait sprite into the portrait renderer's material. An id
 * outside the five known ones leaves every rarity object hidden.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class TitanChestContent : MonoBehaviour 
{
	public GameObject RarityCommon;
	public GameObject RarityRare;
	public GameObject RarityEpic;
	public GameObject RarityLegend;
	public GameObject RarityMythic;
	public GameObject TitanPortrait;
	
	public void SetTitan(TitanTemplate template)
	{
		Rarity rarity = template.baseRarity;
		GameObjectUtils.SetActiveIfExists(RarityCommon, rarity.id == "common");
		GameObjectUtils.SetActiveIfExists(RarityRare, rarity.id == "rare");
		GameObjectUtils.SetActiveIfExists(RarityEpic, rarity.id == "epic");
		GameObjectUtils.SetActiveIfExists(RarityMythic, rarity.id == "mythic");
		GameObjectUtils.SetActiveIfExists(RarityLegend, rarity.id == "legendary");
		if ( TitanPortrait != null )
		{
			Material mat = TitanPortrait.renderer.material;
			if ( mat != null )
			{
				ScalingSprite portrait = template.portrait;
				// The crop rectangle comes from the sprite's bounds: the min corner plus the size.
				ResourceLoader.Instance.LoadTextureIntoMaterial( portrait.sprite, mat, new Rect( portrait.bounds.min.x, portrait.bounds.min.y, portrait.bounds.size.x, portrait.bounds.size.y ) );
			}
		}
	}
}
