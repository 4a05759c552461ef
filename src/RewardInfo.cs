/*
 * Fills a reward panel from a BaseReward template and null-checks each optional widget. Shared
 * parts (portrait, currency row, titan node, type header) are set first. The title and artwork are
 * then chosen by the reward's concrete type, with titan and booster names looked up in
 * Config.Shared. Setup always returns true.
 */
using UnityEngine;
using torvinex.wolf;
using com.torvinex.wolf;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class RewardInfo : MonoBehaviour 
{
	[SerializeField]
	private GameObject titanNode;
	[SerializeField]
	private GameObject titanUpgradeNode;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UIScalingSprite genericSprite;
	[SerializeField]
	private ResourceAmountSymbol rewardResource;
	[SerializeField]
	private PortraitPanelSymbol portrait;
	[SerializeField]
	private UILabel rewardTypeHeader;

	public bool Setup(BaseReward template, int count)
	{
		if ( portrait )
		{
			portrait.AddXInQuantity = true;
			portrait.SetTemplate(template, count);
		}
		if ( rewardResource != null )
		{
			// The currency row is visible only for CurrencyReward and hidden for every other type.
			rewardResource.gameObject.SetActive(template is CurrencyReward);
			if ( template is CurrencyReward )
			{
				rewardResource.SetCost( ((CurrencyReward)template).resource, false );
			}
		}

		if (titanNode != null)
		{
			titanNode.SetActive(template is TitanLevelReward);
		}

		if (titanUpgradeNode != null)
		{
			// This panel never shows the upgrade node.
			titanUpgradeNode.SetActive(false);
		}

		if ( rewardTypeHeader != null )
		{
			// check if we want to show a header (if there is a localization key for it)
			string headerKey = "reward-type-header-" + template.GetType().Name.ToLower();
			// The key uses the lowercased class name, so a ChestReward looks up
			// reward-type-header-chestreward.
			bool hasHeader = Lang.HasTran(headerKey);
			if ( hasHeader )
			{
				rewardTypeHeader.text = Lang.Tran(headerKey);
			}
			else
			{
				// because this is used for both missions and event prizes we need to manually add in custom checks for this
				if ( template.sourceType == RewardSourceType.LiveTotaliserEvent )
				{
					rewardTypeHeader.text = Lang.Tran("points-event-prize-unlocked");
				}
				else
				{
					// Cleared explicitly so no earlier text stays on the label.
					rewardTypeHeader.text = string.Empty;
				}
			}
		}
		
		if ( template is TitanLevelReward )
		{
			TitanTemplate titan = Config.Shared.GetTitanById( ( (TitanLevelReward) template ).titan_id );
			if ( titleLabel )
			{
				titleLabel.text = Lang.Tran( titan.name );
			}
		}
		else if ( template is BattleBoosterReward )
		{
			BaseBoost boost = Config.Shared.GetBoostById( ( (BattleBoosterReward) template ).boost_id );
			if ( titleLabel )
			{
				titleLabel.text = Lang.Tran( boost.name );
			}
			if (genericSprite != null)
			{
				bool used3D = false;
				if (boost.image != null)
				{
					// The 3D frame prefab is tried first. The flat sprite is filled from
					// boost.image only if that asset is unset or does not load as a GameObject.
					// With no boost image, the sprite is left untouched.
					UnityAsset model = Config.UIConfig.boostRewardFrame;
					if (model != null)
					{
						GameObject go = ResourceLoader.Instance.Load(model) as GameObject;
						if (go != null)
						{
							var gameObject = ResourceLoader.Instantiate(go) as GameObject;
							// The instance takes the sprite's parent and position, moved one unit
							// toward negative z, and keeps the prefab's own scale.
							gameObject.transform.parent = genericSprite.transform.parent;
							gameObject.transform.localPosition = genericSprite.transform.localPosition + new Vector3(0, 0, -1.0f);
							gameObject.transform.localScale = go.transform.localScale;
							BoostChestContent content = gameObject.GetComponent<BoostChestContent>();
							if (content != null)
							{
								content.SetBoost(boost, true);
							}


							// The flat sprite is hidden because the 3D frame takes its place.
							genericSprite.gameObject.SetActive(false);
							used3D = true;
						}
					}
					if (!used3D)
					{
						ResourceLoader.Instance.LoadInto(genericSprite, boost.image, true);
					}
				}
			}
		}
		else if ( template is ChestReward )
		{
			// Chest and name-change rewards set and activate the title through PopulateUtil. Other
			// types leave the title as it was.
			PopulateUtil.Activate( titleLabel, ConfigUtils.GetChestName( ( (ChestReward) template).chestId_id ) );
		}
		else if ( template is PlayerNameChangeReward )
		{
			PopulateUtil.Activate( titleLabel, Lang.Tran( "reward-name-change", "Name Change" ) );
		}
		return true;
	}
}
