/*
 * Shows a titan's portrait, name and spells in battle setup. SetTitan stores the template, loads
 * the portrait sprite or logs an error when it is missing, then fills the spells grid from
 * titan.spells, reusing the spellUIs list, and repositions the grid.
 */
using wm = com.torvinex.wolf.config;

using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class BattleSetupTitan : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite image;

	public ButtonSymbol changeButton;


	public UIGrid spells;
	public GameObject spellPrefab;

	List<PortraitPanelSymbol> spellUIs = new List<PortraitPanelSymbol>();

	public wm.TitanTemplate titan;
	
	private void Awake ()
	{
	}
	
	private void Update ()
	{
	}
	
	public void SetTitan (wm.TitanTemplate titan)
	{
		this.titan = titan;
		
		if (titan.portrait != null && titan.portrait.sprite != null) {
			ResourceLoader.Instance.LoadInto (image, titan.portrait.sprite, true);
		} else {
			Logger.Error(14, string.Concat("Titan portrait missing ", titan.id));
		}
		
		this.nameLabel.text = Lang.Tran( titan.name );

		int spellPosition = 0;
		ContentFiller.ContentFill(spells.gameObject, this.spellPrefab.GetComponent<PortraitPanelSymbol>(), spellUIs, titan.spells, delegate(PortraitPanelSymbol spellUI, wm.SpellTemplate spell)
		{
			spellUI.SetTemplate(spell);
			// spellPosition goes up twice per spell, so the spells get positions (0,1), (2,3) and
			// so on before Reposition runs.
			spellUI.transform.position = new Vector3(spellPosition++, spellPosition++, 0.0f);
		});
		
		this.spells.Reposition();
	}


}
