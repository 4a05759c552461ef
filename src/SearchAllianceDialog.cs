/*
 * Opens the alliance search dialog. Show loads its prefab from the UI config path, adds it through
 * RootUI and returns the dialog, or returns null when the prefab doesn't load.
 */
using System;
using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;
using com.torvinex.wolf.Exception;

[RequireComponent(typeof(SearchAllianceUI))]
public class SearchAllianceDialog : BaseDialog
{
    public static SearchAllianceDialog Show()
    {
        UnityEngine.Object prefab = ResourceLoader.Instance.Load(Config.UIConfig.searchAllianceDialog);
        if (prefab)
        {
            SearchAllianceDialog   dialog = RootUI.AddDialogPrefab<SearchAllianceDialog>(prefab);
            return dialog;
        }
        
        return null;
    }
}
