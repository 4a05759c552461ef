using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;

/// <summary>
/// What the titan browser lists and how: the titans (filled by PopulateTitans from the player's
/// titans unless given), their order, which one is selected and which options the browser offers.
/// </summary>
public class TitanBrowserSettings
{
	public List<TitanTemplate> Titans;
	public Predicate<TitanTemplate> Filter;
	public string SelectedTitanId;
	public TitanElementType EnabledElement = TitanElementType.TitanElementWildcard;
	/// <summary>Titans of this element are listed first; the wildcard means no preference.</summary>
	public TitanElementType SortElement = TitanElementType.TitanElementWildcard;
	public bool SortByLastUsed;
	public bool EventTitansFirst;
	/// <summary>Also list the titans the player doesn't own yet, locked.</summary>
	public bool ShowPreviewTitans;
	public bool UpgradeableOnly;
	/// <summary>Level shown for listed titans the player doesn't own (campaign guests).</summary>
	public int GuestTitanLevel;
	public bool UseTitanOnce;
	public Dictionary<string, WarContestStage.UsedTitanData> UsedTitans;
	public bool AutoSaveSelection;
	public bool CanPerformUpgrade = true;
	public bool ShowTitanTroopStats;
	public bool ShowEventBonus = true;
	public bool CompactView = true;
	public bool PrioritiseSpecialAbility;
	public string BrowserDescText;
	public string OverWriteSelecButtonText;
	public string NoTitansStringOverride;

	private static PlayerTitans PlayerTitans
	{
		get { return Session.HasProfile ? Session.Instance.Profile.Titans : null; }
	}

	/// <summary>The player's level of the titan, or GuestTitanLevel for a listed titan they don't own.</summary>
	public int GetTitanLevel(string titanId)
	{
		int level = PlayerTitans != null ? PlayerTitans.GetTitanLevel(titanId) : 0;
		if (level <= 0 && GuestTitanLevel > 0 && Titans != null && Titans.Exists(t => t.id == titanId))
		{
			return GuestTitanLevel;
		}
		return level;
	}

	/// <summary>Fills (or filters) Titans and puts them in display order.</summary>
	public void PopulateTitans()
	{
		PlayerTitans owned = PlayerTitans;
		if (Titans == null)
		{
			Titans = owned != null ? owned.FindTitansAvailable(null, SortByLastUsed) : new List<TitanTemplate>();
		}
		if (ShowPreviewTitans)
		{
			foreach (TitanTemplate titan in Config.Shared.titans)
			{
				if (!titan.tags.Contains("hidden") && !Titans.Contains(titan))
				{
					Titans.Add(titan);
				}
			}
		}
		var list = Titans.Where(t => t != null && (Filter == null || Filter(t)));
		if (UpgradeableOnly && Session.HasProfile)
		{
			list = list.Where(t => TitanUtils.IsTitanUpgradeableRightNow(Session.Instance.Profile, t));
		}
		IEnumerable<TitanTemplate> ordered = list.OrderBy(t => 0);
		if (SortElement != TitanElementType.TitanElementWildcard)
		{
			ordered = ((IOrderedEnumerable<TitanTemplate>)ordered).ThenBy(t => t.elementType == SortElement ? 0 : 1);
		}
		if (EventTitansFirst)
		{
			ordered = ((IOrderedEnumerable<TitanTemplate>)ordered).ThenBy(t => DailyCampaignUtils.GetTitanManaBoost(t.elementType) > 0 ? 0 : 1);
		}
		if (ShowPreviewTitans)
		{
			ordered = ((IOrderedEnumerable<TitanTemplate>)ordered).ThenBy(t => GetTitanLevel(t.id) > 0 ? 0 : 1);
		}
		Titans = ordered.ToList();
	}

	/// <summary>The titans as grid sections, one per element in list order, each cut into two-titan columns.</summary>
	public List<List<TitanColumnDetail>> TitanColumnByElement
	{
		get
		{
			var sections = new List<List<TitanColumnDetail>>();
			if (Titans == null)
			{
				return sections;
			}
			foreach (var group in Titans.GroupBy(t => t.elementType))
			{
				List<TitanTemplate> titans = group.ToList();
				int columns = (titans.Count + 1) / 2;
				var section = new List<TitanColumnDetail>();
				for (int i = 0; i < columns; i++)
				{
					section.Add(new TitanColumnDetail
					{
						leftText = i == 0 ? Lang.Tran(group.Key + "Category") : null,
						topTemplate = titans[i],
						bottomTemplate = i + columns < titans.Count ? titans[i + columns] : null
					});
				}
				sections.Add(section);
			}
			return sections;
		}
	}
}
