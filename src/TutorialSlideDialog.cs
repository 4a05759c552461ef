/*
 * Opens a tutorial slide looked up by id in the config, using the slide's own dialog prefab. It
 * sets the title and fills a grid with one panel per slide item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Tutorial slides from config: a title and the slide's items, with its call to action.</summary>
public class TutorialSlideDialog : BaseDialog
{
	public UIGrid ItemGrid;
	public GameObject ItemPrefab;

	public TutorialSlide Slide { get; private set; }

	public static TutorialSlideDialog ShowDialog(string slideId)
	{
		TutorialSlide slide = Config.Shared.GetTutorialSlideById(slideId);
		if (slide == null)
		{
			// An unknown id opens nothing.
			return null;
		}
		TutorialSlideDialog dialog = RootUI.ShowDialog<TutorialSlideDialog>(slide.dialogPrefab);
		if (dialog != null)
		{
			dialog.Slide = slide;
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = Lang.Tran(slide.title);
			}
			if (dialog.ItemGrid != null && dialog.ItemPrefab != null && slide.panelPrefab != null)
			{
				for (int i = 0; i < slide.items.Length; i++)
				{
					// One panelPrefab instance is added per item, so a slide with three items gets
					// three panels.
					ResourceLoader.Instance.LoadUIPrefabInto(dialog.ItemGrid.gameObject, slide.panelPrefab);
				}
				// Runs after all panels are added, so the grid lays the new children out together.
				dialog.ItemGrid.Reposition();
			}
		}
		return dialog;
	}
}
