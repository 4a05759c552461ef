using UnityEngine;

/// <summary>Header of a tavern friends section: the collectable (active) friends or the inactive ones.</summary>
public class TavernCollectSection : MonoBehaviour
{
	public UILabel TitleLabel;
	public GameObject ActiveNode;
	public GameObject InactiveNode;

	public void Setup(bool activeSection)
	{
		GameObjectUtils.SetActiveIfExists(ActiveNode, activeSection);
		GameObjectUtils.SetActiveIfExists(InactiveNode, !activeSection);
		PopulateUtil.Populate(TitleLabel, activeSection ? Lang.Tran("tavern-section-active", "Collect from friends") : Lang.Tran("tavern-section-inactive", "Inactive friends"));
	}
}
