/*
 * A contact-us table cell. Populate stores a FAQ category and fills the title, description and
 * image, and a click on the required ButtonSymbol opens the dialog for the last populated
 * category.
 */
using UnityEngine;
using com.torvinex.support;
using com.torvinex.wolf.config;

[RequireComponent(typeof(ButtonSymbol))]
public class ContactUsItem : MonoBehaviour, SATablePopulatable<FaqCategory>
{
	[SerializeField]
	private UILabel titleLbl;

	[SerializeField]
	private UILabel descLbl;

	[SerializeField]
	private UIScalingSprite image;

	private ButtonSymbol button;
	private FaqCategory category;

	protected void Awake()
	{
		this.button = this.GetComponent<ButtonSymbol>();

		if(this.button)
		{
			this.button.OnClick += HandleOnClick;
		}
	}

	public void Populate (FaqCategory data)
	{
		// A null category leaves the earlier contents and stored category as they were.
		if(data == null)
			return;
		this.category = data;
		PopulateUtil.Populate (this.titleLbl, Lang.Tran(data.title));
		PopulateUtil.Populate (this.descLbl, Lang.Tran(data.desc));

		if(this.image)
		{
			ResourceLoader.Instance.LoadInto(this.image, data.image);
		}
	}

	void HandleOnClick (ButtonSymbol obj)
	{
		// Clicks before any Populate do nothing.
		if (this.category != null)
		{
			ContactUsCategoryDialog.Show (category);
		}
	}
}
