/*
 * Fills one grid column from a TitanColumnDetail. Each caption shows only when it has text, and
 * each portrait only when it has a titan. Every shown portrait is then styled by a per-view
 * callback: ownership locking for the collection, or the browser's own setup. SetTitanClick has to
 * come after SetUp or SetupForTitanBrowser, because it wires the buttons from the detail that
 * setup stores.
 */
using System;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>A column cell of the titan grids: a top and a bottom titan portrait and two captions.</summary>
public class TitanCollectionColumn : MonoBehaviour
{
	public PortraitPanelSymbol TopPortraitPanelSymbol;
	public PortraitPanelSymbol BottomPortraitPanelSymbol;
	public UILabel LeftLabel;
	public UILabel RightLabel;

	private TitanColumnDetail detail;
	private Action<TitanTemplate> titanClick;

	/// <summary>Collection view: owned titans show unlocked, the others locked.</summary>
	public void SetUp(TitanColumnDetail detail, PlayerTitans titans)
	{
		Setup(detail, (panel, titan) =>
		{
			panel.SetTitans(titans);
			// A null PlayerTitans shows every titan locked.
			bool owned = titans != null && titans.GetTitanLevel(titan) > 0;
			panel.SetTemplate(titan, owned ? PortraitPanelSymbol.TitanLockedType.AsUnlocked : PortraitPanelSymbol.TitanLockedType.AsLocked);
		});
	}

	/// <summary>Browser view: the browser sets each portrait up itself.</summary>
	public void SetupForTitanBrowser(TitanColumnDetail detail, Action<PortraitPanelSymbol, TitanTemplate> setupPanel)
	{
		Setup(detail, setupPanel);
	}

	/// <summary>Clicking a portrait reports its titan.</summary>
	public void SetTitanClick(Action<TitanTemplate> onClick)
	{
		titanClick = onClick;
		// Before any setup, detail is null and no button gets a handler.
		Wire(TopPortraitPanelSymbol, detail != null ? detail.topTemplate : null);
		Wire(BottomPortraitPanelSymbol, detail != null ? detail.bottomTemplate : null);
	}

	private void Setup(TitanColumnDetail detail, Action<PortraitPanelSymbol, TitanTemplate> setupPanel)
	{
		this.detail = detail;
		SetLabel(LeftLabel, detail.leftText);
		SetLabel(RightLabel, detail.rightText);
		SetPanel(TopPortraitPanelSymbol, detail.topTemplate, setupPanel);
		SetPanel(BottomPortraitPanelSymbol, detail.bottomTemplate, setupPanel);
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label != null)
		{
			label.gameObject.SetActive(!string.IsNullOrEmpty(text));
			label.text = text ?? string.Empty;
		}
	}

	private static void SetPanel(PortraitPanelSymbol panel, TitanTemplate titan, Action<PortraitPanelSymbol, TitanTemplate> setupPanel)
	{
		if (panel == null)
		{
			return;
		}
		// A column's bottom titan is null when its section has an odd count, so that portrait is
		// hidden.
		panel.gameObject.SetActive(titan != null);
		if (titan != null && setupPanel != null)
		{
			setupPanel(panel, titan);
		}
	}

	private void Wire(PortraitPanelSymbol panel, TitanTemplate titan)
	{
		if (panel != null && panel.Button != null && titan != null)
		{
			// The titan is captured here, but titanClick is read at click time, so a later
			// SetTitanClick changes where clicks go.
			panel.Button.ResetOnClick(b =>
			{
				if (titanClick != null)
				{
					titanClick(titan);
				}
			});
		}
	}
}
