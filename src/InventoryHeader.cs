/*
 * Shows a section heading's already translated text in its label.
 */
using UnityEngine;
using com.torvinex.wolf.js;

public class InventoryHeader : MonoBehaviour {
	[SerializeField] UILabel headerLabel;

	public void Populate( string sectionName ) {
		PopulateUtil.Populate( headerLabel, sectionName );
	}
}
