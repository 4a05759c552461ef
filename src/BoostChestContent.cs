using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// 3D frame showing a battle boost (as in chests and reward dialogs): the boost's image on the
/// frame's face, and its name; large shows the boost's full image instead of its icon.
/// </summary>
public class BoostChestContent : MonoBehaviour
{
	public Renderer Face;
	public UILabel NameLabel;
	public GameObject[] RarityNodes = new GameObject[0];

	public BaseBoost Boost { get; private set; }

	public void SetBoost(BaseBoost boost, bool large)
	{
		Boost = boost;
		if (boost == null)
		{
			return;
		}
		PopulateUtil.Populate(NameLabel, Lang.Tran(boost.name));
		UnityAsset image = large || boost.uiImage == null ? boost.image : boost.uiImage.sprite;
		if (Face != null && image != null)
		{
			ResourceLoader.Instance.LoadTextureIntoMaterial(image, Face.material);
		}
		for (int i = 0; i < RarityNodes.Length; i++)
		{
			GameObjectUtils.SetActiveIfExists(RarityNodes[i], i == boost.rarity);
		}
	}
}
