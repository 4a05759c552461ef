using System;
using System.Linq;
using com.torvinex.wolf.config;
using UnityEngine;

namespace com.torvinex.winter.collection
{
	/// <summary>
	/// Button of the titan collection screen for one element (the wildcard standing for all): shows
	/// the element's name and how many of its titans the player owns, and reports clicks.
	/// </summary>
	public class TitanCategoryButton : MonoBehaviour
	{
		public event Action<TitanElementType> OnClick;

		public ButtonSymbol Button;
		public UILabel NameLabel;
		public UILabel CountLabel;

		private TitanElementType element;

		public TitanElementType Element
		{
			get { return element; }
		}

		public void SetUp(TitanElementType element, PlayerTitans titans)
		{
			this.element = element;
			bool all = element == TitanElementType.TitanElementWildcard;
			int total = 0;
			foreach (TitanTemplate titan in Config.Shared.titans)
			{
				if ((all || titan.elementType == element) && !titan.tags.Contains("hidden"))
				{
					total++;
				}
			}
			int owned = titans == null ? 0 : all ? titans.FindTitansAvailable(null, false).Count : titans.GetNumTitans(element);
			if (NameLabel != null)
			{
				NameLabel.text = Lang.Tran(all ? "AllCategory" : element + "Category");
			}
			if (CountLabel != null)
			{
				CountLabel.text = Lang.Tran("TitanTypeCount", new System.Collections.Generic.Dictionary<string, string> { { "amount", owned.ToString() }, { "total", total.ToString() } }, "[amount] / [total]");
			}
			if (Button == null)
			{
				Button = GetComponent<ButtonSymbol>();
			}
			if (Button != null)
			{
				Button.ResetOnClick(b => Click());
			}
		}

		/// <summary>Also wired as the prefab's click message.</summary>
		public void Click()
		{
			if (OnClick != null)
			{
				OnClick(element);
			}
		}
	}
}
