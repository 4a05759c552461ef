/*
 * Adds titan-specific content to a RewardDialog on the same object. Start takes the first reward
 * of the first reward count and, for a titan reward, sets the portrait and picks the new-titan or
 * duplicate layout from the player's titan level. Each layout stores an action that HandleClosed
 * runs when the dialog closes. It then starts a splash whose description UI Update reveals after a
 * delay.
 */
using System;
using torvinex.wolf;
using UnityEngine;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class TitanRewardDialog : MonoBehaviour 
{
	[SerializeField]
	private PortraitPanelSymbol titanPortrait = null;
	[SerializeField]
	private TitanCollectionDetailDialog titanCollectionDetailDialog = null;

	[Header("Reward Description")]
	[SerializeField]
	private UISprite titanSprite = null;
	[SerializeField]
	private GameObject titanDescriptionUI = null;

	[SerializeField]
	private GameObject toShowWhenDuplicate = null;
	[SerializeField]
	private GameObject toShowWhenNew = null;

	[Header("Splash Sequence")]
	[SerializeField]
	private Animation titanSplashAnimation = null;
	[SerializeField]
	private float delayUntilTitanDescription = 0.0f;

	private System.Action onCloseAction = null;
	private RewardDialog dialog = null;

	/// <summary>
	/// Negative means no reveal is pending; Update counts down only while this is zero or above.
	/// </summary>
	private float timeUntilDescriptionUI = -1.0f;

	private void Start()
	{
		dialog = gameObject.GetComponent<RewardDialog>();
		if ( dialog != null )
		{
			dialog.Closed += HandleClosed;
			RewardDialog.RewardDialogCollection collection = dialog.GetRewardCollection();
			if ( collection != null )
			{
				// Only the first reward of the first count is shown; First throws if rewardCounts
				// is empty.
				RewardDialog.RewardCount count = collection.rewardCounts.First();

				if ( count != null )
				{
					var rewards = count.rewards;
					if ( rewards != null )
					{
						Populate( rewards[0] );
					}
				}
			}
		}
	}

	private void Populate( RewardTO reward )
	{
		if ( reward.rewardTemplate is TitanLevelReward )
		{
			TitanTemplate titan = Config.Shared.GetTitanById( ( (TitanLevelReward) reward.rewardTemplate ).titan_id );
			if ( titan != null )
			{
				if (titanPortrait != null)
				{
					titanPortrait.SetTemplate(titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked, false);
				}

				// A level above zero means the player already owns this titan, so the reward is a
				// duplicate.
				if ( Session.Instance.Profile.Titans.GetTitanLevel(titan) > 0 )
				{
					PopulateForDuplicatePrimus( titan );
				}
				else
				{
					PopulateForNewTitan( titan );
				}

				StartSplashSequence();
			}
		}
	}

	private void PopulateForNewTitan( TitanTemplate titan )
	{
		GameObjectUtils.SetActiveIfExists(toShowWhenNew, true);
		GameObjectUtils.SetActiveIfExists(toShowWhenDuplicate, false);

		if (dialog != null)
		{
			if ( dialog.Dialog != null )
			{
				// Hidden here and re-enabled in the duplicate layout, so each layout sets the
				// label state explicitly.
				dialog.Dialog.DescLabel.enabled = false;
				dialog.Dialog.Title = Lang.Tran(titan.name);
			}

			if ( dialog.Buttons.Count > 0 )
			{
				dialog.Buttons[0].SetText(Lang.Tran("reward-titan-dialog-button", "View in Ancient Collection"));
			}
		}

		if ( titanSprite != null )
		{
			ResourceLoader.Instance.LoadInto( titanSprite, titan.largePortrait );
		}

		// Runs on close and opens the collection detail dialog, passing the titan's element type
		// and the titan itself.
		onCloseAction = delegate() {
			TitanCollectionDetailDialog.Show( titanCollectionDetailDialog, Session.Instance.Profile.Titans, titan.elementType, titan );
		};
	}

	private void PopulateForDuplicatePrimus( TitanTemplate titan )
	{
		GameObjectUtils.SetActiveIfExists(toShowWhenNew, false);
		GameObjectUtils.SetActiveIfExists(toShowWhenDuplicate, true);
		
		if (dialog != null)
		{
			if ( dialog.Dialog != null )
			{
				dialog.Dialog.Title = Lang.Tran(titan.name);

				if ( dialog.Dialog.DescLabel != null)
				{
					dialog.Dialog.DescLabel.enabled = true;
					dialog.Dialog.Desc = Lang.Tran("reward-titan-duplicate", "titan", Lang.Tran(titan.name), "Duplicate [titan] received");
				}
			}

			if ( dialog != null )
			{
				if ( dialog.Buttons.Count > 0 )
				{
					dialog.Buttons[0].SetText(Lang.Tran("reward-titan-dialog-duplicate-button", "Convert to primus"));
				}
			}
		}

		if ( titanSprite != null )
		{
			ResourceLoader.Instance.LoadInto( titanSprite, titan.largePortrait );
			// Duplicates show the portrait grayed out.
			UIUtils.Grayscale( titanSprite );
		}
		
		onCloseAction = delegate() {
			// On close, a new unclaimed MaterialReward carrying the titan's duplicate material is
			// shown in a new RewardDialog marked DontClaim.
			RewardTO rewardReceived = new RewardTO();
			rewardReceived.claimed = false;
			com.torvinex.wolf.config.BaseReward reward = new com.torvinex.wolf.config.MaterialReward(Config.GameHandle.Root);
			rewardReceived.rewardTemplate = reward;
			
			MaterialReward materialReward = reward as MaterialReward;
			materialReward.material_id = titan.duplicateTitanMaterial.id;
			
			RewardDialog rewardDialog = RewardDialog.Show(rewardReceived);
			rewardDialog.DontClaim = true;
		};
	}

	private void StartSplashSequence()
	{
		// Example: with a 1.5 s delay at 60 fps, Update subtracts about 0.0167 each frame and
		// reveals the description after about 90 frames. A zero delay reveals it on the first
		// Update.
		timeUntilDescriptionUI = delayUntilTitanDescription;
		GameObjectUtils.SetActiveIfExists(titanDescriptionUI, false);

		if ( titanSplashAnimation != null )
		{
			titanSplashAnimation.Play();
		}
	}

	private void Update()
	{
		if ( timeUntilDescriptionUI >= 0.0f )
		{
			timeUntilDescriptionUI -= Time.deltaTime;
		
			if ( timeUntilDescriptionUI <= 0.0f )
			{
				timeUntilDescriptionUI = -1.0f;
				GameObjectUtils.SetActiveIfExists(titanDescriptionUI, true);
			}
		}
	}

	private void HandleClosed(SABaseDialog saDialog)
	{
		// Rewards that are not titans never set an action, so closing does nothing extra.
		if ( onCloseAction != null )
		{
			onCloseAction();
		}
	}
}
