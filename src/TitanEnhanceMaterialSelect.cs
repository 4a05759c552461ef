/*
 * Lets the player fill a fixed row of enhance slots with materials from the inventory. SetUp
 * caches the inventory materials for the required element once and builds NumMaterialSlots empty
 * holders through holderGrid, subscribing to each holder's change event. Every holder change, tile
 * click or SelectMaterial call ends in RefreshMaterialGrid. That method groups the available
 * rewards by material id and subtracts the ones sitting in holders. It then rebuilds one draggable
 * tile per non-empty group with its count, and reports the held rewards through OnMaterialChanged.
 * OnEnhanceComplete reloads the inventory and empties the slots under ignoreChanges.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public delegate void MaterialSelectDelegate(List<MaterialReward> materialList);

public class TitanEnhanceMaterialSelect : MonoBehaviour
{
	public MaterialSelectDelegate OnMaterialChanged;
	
	public EnhanceDialogMaterialHolder holderPrefab;
	public EnhanceDialogDraggableMaterial materialPrefab;
	
	public SAUIGrid holderGrid;
	public UIGrid materialGrid;

	public UIScrollView MaterialsScrollView;

	public int NumMaterialSlots = 5;
	
	private List<EnhanceDialogDraggableMaterial> dragMaterials = new List<EnhanceDialogDraggableMaterial>();
	private List<EnhanceDialogMaterialHolder> holders = new List<EnhanceDialogMaterialHolder>();
	
	private List<MaterialReward> materialAvailable;
	
	public System.Action OnConfirm;
	
	private TitanElementType requiredElement;
	
	private bool ignoreChanges;
	
	private void Start()
	{
	}
	
	public void OnDestroy()
	{
	}
	
	public void SetUp(TitanElementType element)
	{
		requiredElement = element;
		// The inventory list is fetched only on the first SetUp; later calls reuse it until
		// OnEnhanceComplete reloads it.
		if(materialAvailable == null)
		{
			materialAvailable = Session.Instance.InitUserProfile().Inventory.GetAllMaterialsForElement(requiredElement);
		}

		// A list of NumMaterialSlots nulls drives Populate, so one empty holder is made per slot;
		// the default of 5 gives five holders.
		List<MaterialReward> elements = new List<MaterialReward>();
		for(int j = 0 ; j < NumMaterialSlots ; j++)
		{
			elements.Add(null);
		}

		int count = 0;
		if (holderGrid != null)
		{
			holderGrid.Populate(holderPrefab, elements, (holder, mat) => {
				// count is captured by the lambda and post-incremented, so names run "Holder 0" to
				// "Holder 4". The position and highlight key then read the incremented value,
				// starting at 1 and "enhance-1".
				holder.name = "Holder " + count++;
				holder.transform.localPosition = new Vector3(count, count, 0);
				holder.SetRequiredElement(requiredElement);
				// A holder's change event rebuilds the material grid unless ignoreChanges is set.
				holder.OnMaterialChanged += OnMaterialSelectionChanged;
				
				ActionHighlightUi highlight = holder.GetComponent<ActionHighlightUi>();
				if (highlight != null)
				{
					highlight.SetHighlightKey("enhance-"+count);
				}
				
			}, holders);
		}
		
		RefreshMaterialGrid();
		
	}
	
	private void OnMaterialSelectionChanged()
	{
		if (!ignoreChanges)
			RefreshMaterialGrid();
	}

	public void OnEnhanceComplete()
	{
		materialAvailable = Session.Instance.InitUserProfile().Inventory.GetAllMaterialsForElement(requiredElement);
		
		// While the flag is set, OnMaterialSelectionChanged skips its refresh, so clearing the
		// slots leads only to the single rebuild below.
		ignoreChanges = true;
		foreach (EnhanceDialogMaterialHolder holder in holders)
		{
			holder.Material = null;
		}
		ignoreChanges = false;
		
		RefreshMaterialGrid();
	}
	
	private void RefreshMaterialGrid()
	{
		List<MaterialReward> currentMaterials = new List<MaterialReward>();
		
		// Create a list that indexes materials by id
		Dictionary<string, List<MaterialReward>> availableMaterialsIndexedById = new Dictionary<string, List<MaterialReward>>();
		// Null rewards, or rewards with no material, are skipped. Rewards sharing a material id
		// land in one list, so three copies of one material become one group of three.
		foreach (MaterialReward mReward in materialAvailable)
		{
			if (mReward != null && mReward.material != null)
			{			
				List<MaterialReward> materialList = null;
				if (availableMaterialsIndexedById.ContainsKey(mReward.material.id))
				{
					materialList = availableMaterialsIndexedById[mReward.material.id];
				}
				else
				{
					materialList = new List<MaterialReward>();
					availableMaterialsIndexedById.Add(mReward.material.id, materialList);
				}
				
				materialList.Add(mReward);
			}
		}
		
		// Remove material from available list based on what's been selected
		if (holders != null)
		{
			// Each held reward is removed from its id group, so a group of three with one copy in
			// a slot leaves two. Every held reward is still reported in currentMaterials, even
			// when it was not found in a group.
			foreach (EnhanceDialogMaterialHolder holder in holders)
			{
				if (holder != null)
				{
					MaterialReward material = holder.Material;
					if (material != null)
					{
						if (availableMaterialsIndexedById.ContainsKey(material.material.id) 
							&& availableMaterialsIndexedById[material.material.id].Contains(material))
						{
							availableMaterialsIndexedById[material.material.id].Remove(material);
						}
						currentMaterials.Add(material);
					}
				}
			}
		}
		
		if (dragMaterials != null)
		{
			// Walking backwards lets RemoveAt run without shifting entries not yet visited; the
			// tile is detached from its parent before Destroy.
			for(int j = dragMaterials.Count-1 ; j >=0 ; j--)
			{
				GameObject go = dragMaterials[j].gameObject;
				go.transform.parent = null;
				Destroy(go);
				dragMaterials.RemoveAt(j);
			}
		}
		
		
		int count = 0;
		if (materialGrid != null)
		{
			if (dragMaterials == null)
				dragMaterials = new List<EnhanceDialogDraggableMaterial>();
			
			foreach (KeyValuePair<string, List<MaterialReward>> kv in availableMaterialsIndexedById)
			{
				// Groups emptied by the holder subtraction get no tile.
				if (kv.Value.Count <= 0)
					continue;
				
				GameObject dM = NGUITools.AddChild(materialGrid.gameObject, materialPrefab.gameObject);
				EnhanceDialogDraggableMaterial matUi = dM.GetComponent<EnhanceDialogDraggableMaterial>();
				dragMaterials.Add(matUi);
				
				string prefix = "z";
				
				// The first reward stands for its whole group; its element picks the name prefix
				// and whether the tile is marked invalid.
				MaterialReward mat = kv.Value[0];
				if (ConfigUtils.GetElementType(mat) == requiredElement)
				{
					prefix = "a";
					matUi.SetInvalid(false);
				}
				else if (ConfigUtils.GetElementType(mat) == TitanElementType.TitanElementWildcard)
				{
					prefix = "b";
					matUi.SetInvalid(false);
				}
				else
				{
					matUi.SetInvalid(true);
				}

				// The name joins the prefix ("a" for the required element, "b" for wildcard, "z"
				// otherwise), the element and the experience padded to five digits. For example,
				// 250 becomes "00250", so names compare in that order.
				matUi.name = prefix + "" + ConfigUtils.GetElementType(mat) + "" + ConfigUtils.GetExperienceAmount(mat).ToString("00000");
				
				matUi.transform.localPosition = new Vector3(count, count, 0);
				
				matUi.SetMaterial(mat, requiredElement);
				matUi.GroupCount = kv.Value.Count;
				
				ActionHighlightUi highlight = dM.GetComponent<ActionHighlightUi>();
				if (highlight != null)
				{
					highlight.SetHighlightKey("inventory-"+count);
				}
				
				ButtonSymbol symbol = dM.GetComponent<ButtonSymbol>();
				if (symbol != null)
				{
					// A click on the tile routes to MaterialClicked with this tile, replacing any
					// earlier click handler.
					symbol.ResetOnClick((click) => 
					{
						MaterialClicked(matUi);
					});	
				}
					
			}
			
			// Asks the grid to lay out the rebuilt tiles.
			materialGrid.repositionNow = true;
		}
		
		// Listeners receive the rewards currently in slots, in holder order.
		if (OnMaterialChanged != null)
			OnMaterialChanged(currentMaterials);
	}
	
	private void MaterialClicked(EnhanceDialogDraggableMaterial matUi)
	{
		if (matUi != null)
		{
			MaterialReward mat = matUi.Material;
			if (mat != null)
			{
				//Find an empty slot to add this material to
				foreach (EnhanceDialogMaterialHolder holder in holders)
				{
					if (holder.Material == null)
					{
						Sound.PostEvent("troop_assign");
						holder.Material = mat;
						break;
					}
				}
			}
		}
		
		RefreshMaterialGrid();
	}
	
	public void SelectMaterial(MaterialReward material)
	{
		MaterialReward reward = null;
		// The requested reward must match an entry of the available list under ==. With no match,
		// or no empty holder, nothing is placed, yet the grid still refreshes.
		foreach (MaterialReward mat in materialAvailable)
		{
			if (mat == material)
			{
				reward = mat;
				break;
			}
		}
		
		if (reward != null)
		{
			foreach (EnhanceDialogMaterialHolder holder in holders)
			{
				if (holder.Material == null)
				{
					holder.Material = reward;
					break;
				}
			}
		}
		
		RefreshMaterialGrid();
	}
	
	/// <summary>
	/// Returns the live holder list itself, so callers see and change the same holders.
	/// </summary>
	public List<EnhanceDialogMaterialHolder> GetHolders()
	{
		return holders;
	}
}
