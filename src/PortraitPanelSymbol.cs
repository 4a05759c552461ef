/*
 * Fills one reusable portrait panel from whichever config or reward object it is given. The panel
 * shows a title, description, level, image, costs, quantity, mastery stars, rarity, bonus markers
 * and lock state. Each public SetTemplate overload turns its object into a TemplateData struct,
 * directly or through a positional helper, and funnels it into the private SetTemplateData.
 * SetTemplateData writes every optional widget that is assigned and then raises OnSetup. Most
 * overloads also keep the object in the shared template field, so the typed properties read back
 * whatever was assigned last. Building portraits are deferred: the building overload queues the
 * template and Update loads it later, one load per tick, and fades it in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using Bounds = com.torvinex.wolf.config.Bounds;

/// <summary>
/// LabelSymbol holds the title and description texts, plus the extra slots reached through SetText2
/// and SetText3, so every setup path depends on it being present.
/// </summary>
[RequireComponent(typeof(LabelSymbol))]
public class PortraitPanelSymbol : MonoBehaviour, Symbolic {

    /// <summary>
    /// Main portrait image. Its scale mode is captured in Awake as originalScaleMode and restored
    /// each time a ScalingSprite asset is loaded into it.
    /// </summary>
    public UIScalingSprite ScalingSprite;
    public UITexture FullscreenTexture;
    /// <summary>
    /// Shown only when TemplateData.costTo is set. The bundle overloads hide it and show
    /// NonResourceCost instead.
    /// </summary>
    public ResourceAmountSymbol Cost;
    /// <summary>
    /// Second cost slot, fed by costTo2. It carries the sale price for shop chests and the extra
    /// cost for buildings and troops.
    /// </summary>
    public ResourceAmountSymbol Cost2;
    public UILabel NonResourceCost;
    public UIGrid SpellsGrid;
    public UISprite SpellsPrefab;
    public UILabel LevelLabel;
    public UILabel ShortLevelLabel;
    /// <summary>
    /// One sprite per mastery star, each filled to 0, 0.5 or 1. The array length also decides how
    /// long the mastery hint stays appended to the backstory.
    /// </summary>
    public UISprite[] Stars;
    /// <summary>
    /// Hidden in Awake and on every setup. It opens when StarsCollider is clicked and closes when a
    /// mouse release hits any other collider.
    /// </summary>
    public TitanMasteryContext StarsContextMenu;
    public Collider StarsCollider;
    public UILabel StarsProgressLabel;
    public UILabel XQuantity;
    /// <summary>
    /// When true, quantities above 1 are passed through the "x-number" translation; otherwise the
    /// label shows only the formatted number.
    /// </summary>
    public bool AddXInQuantity;
    public UISprite RaritySprite;
    public UILabel RarityName;
    public UILabel SpecialAbility;
    public ButtonSymbol InfoButton;
    public GameObject SelectedMarker;
    public GameObject BonusMarker;
    public UILabel BonusAmountLabel;
    public GameObject DisabledNode;
    public UILabel DisabledLabel;
    public UILabel CollectLabel;
    public GameObject CollectLabelConflict;
    public GameObject SaleBadge;
    public GameObject EvolveRoot;
    public UILabel EvolveLabel;
    public GameObject BonusEventMarker;
    public UISprite BonusEventSprite;
    public UILabel BonusEventLabel;
    /// <summary>
    /// Filled in order: the titan mana boost takes the first slot and the event bonus the next.
    /// Slots past the array length are skipped.
    /// </summary>
    public ResourceAmountSymbol[] BonusResources;
    public UIScalingSprite BuildingBackground;
    /// <summary>
    /// Raised at the end of every SetTemplateData call, after all widgets are written. It is not
    /// raised when ShopChestConfig or BaseBoost setup returns early on null.
    /// </summary>
    public event System.Action OnSetup;
    /// <summary>
    /// Last object assigned by an overload; the typed properties cast it with "as". Statue,
    /// Resource, chest-reward, alliance-role and name-change setups leave it unchanged.
    /// </summary>
    private object template;
    public RoosterSymbol Rooster;
    /// <summary>
    /// Widgets built for spells. ContentFiller reuses them between calls, and comparing the count
    /// before and after a fill decides whether the grid is repositioned.
    /// </summary>
    private List<UISprite> spellsList = new List<UISprite>();
    /// <summary>
    /// Optional source of titan progress. When null, GetTitans falls back to the session profile.
    /// </summary>
    private PlayerTitans titans;
    /// <summary>
    /// Set by SetTemplate(TitanTemplate). While true, clicking the stars does not open the mastery
    /// menu.
    /// </summary>
    private bool titanIsLocked;

    private UIScalingSprite.ScalingMode originalScaleMode;

    /// <summary>
    /// Building waiting for Update to load its portrait. SetTemplateData clears it, so content set
    /// later drops a stale load.
    /// </summary>
    private BuildingTemplate buildingPortraitToLoad;

    /// <summary>
    /// Three names are aliases: AsHidden equals AsLocked, AsSelected equals AlreadyUsedWin and
    /// AsLost equals AlreadyUsedLost. Comparisons cannot tell the members of each pair apart.
    /// </summary>
    public enum TitanLockedType
    {
        AsLocked,
        AsGuest,
        AsUnlocked,
        AlreadyUsedWin,
        AlreadyUsedLost,
        AsHidden = AsLocked,
        AsSelected = AlreadyUsedWin,
        AsLost = AlreadyUsedLost
    }

    /// <summary>
    /// Null unless the stored template is a TroopTemplate. The other typed properties work the same
    /// way for their own types.
    /// </summary>
    public TroopTemplate TroopTemplate
    {
        get
        {
            return this.template as TroopTemplate;
        }
    }

    public TitanTemplate TitanTemplate
    {
        get
        {
            return this.template as TitanTemplate;
        }
    }

    public BannerTemplate BannerTemplate
    {
        get
        {
            return this.template as BannerTemplate;
        }
    }

	public SpellTemplate SpellTemplate
	{
		get
		{
			return this.template as SpellTemplate;
		}
	}

    public InAppPurchaseBundle InAppPurchaseBundle
    {
        get
        {
            return this.template as InAppPurchaseBundle;
        }
    }

    public AllianceProjectTemplate AllianceProjectTemplate
    {
        get
        {
            return this.template as AllianceProjectTemplate;
        }
    }

    /// <summary>
    /// Looked up with GetComponent on every access, so it is null when the panel has no
    /// ButtonSymbol.
    /// </summary>
    public ButtonSymbol Button
    {
        get
        {
            return base.GetComponent<ButtonSymbol>();
        }
    }

    /// <summary>
    /// Looked up on every access. Slot 0 holds the title and slot 1 the description.
    /// </summary>
    private LabelSymbol labels
    {
        get
        {
            return base.GetComponent<LabelSymbol>();
        }
    }

    /// <summary>
    /// Captures the inspector scale mode before any setup can change it, hides the star menu, and
    /// wires the star click only when both the menu and its collider are assigned.
    /// </summary>
    void Awake()
    {
        if(ScalingSprite != null)
        {
            originalScaleMode = ScalingSprite.Mode;
        }

        if(StarsContextMenu != null)
        {
            StarsContextMenu.gameObject.SetActive(false);

            if (StarsCollider != null)
            {
                UIEventListener.Get(StarsCollider.gameObject).onClick += OnStarContentOpener;
            }
        }
    }

    /// <summary>
    /// Titans that are locked, or that have already been used, ignore the click. The menu is
    /// activated before Setup so that it is live when it receives the titan.
    /// </summary>
    private void OnStarContentOpener(GameObject button)
    {
        if(TitanTemplate != null && !titanIsLocked)
        {
            StarsContextMenu.gameObject.SetActive(true);
            StarsContextMenu.Setup(TitanTemplate);
        }
    }

    void Update()
    {

        // Closes the mastery menu on a left-button release over any collider other than the stars.
        // A release where the UI raycast finds nothing leaves the menu open.
        if(StarsContextMenu != null && Input.GetMouseButtonUp(0) && 
            UICamera.Raycast(Input.mousePosition) && UICamera.lastHit.collider != StarsCollider)
        {
            StarsContextMenu.gameObject.SetActive(false);
        }

        // Loads only while the shared ImageLoadsThisTick counter is below 1, and increments it
        // after loading. Panels sharing the loader therefore take turns rather than all loading in
        // the same tick.
        if( buildingPortraitToLoad != null && ScalingSprite && ResourceLoader.Instance.ImageLoadsThisTick < 1)
        {
            BuildingPortraitMaker.LoadInto(ScalingSprite, buildingPortraitToLoad);
            ResourceLoader.Instance.ImageLoadsThisTick++;
            // Fades the alpha, which SetTemplate(BuildingTemplate) set to 0, up to 1 over half a
            // second.
            Holoville.HOTween.HOTween.To(ScalingSprite, 0.5f, "alpha", 1f);
               
            // Cleared so the portrait loads only once.
            buildingPortraitToLoad = null;
        }

    }

    public string Title
    {
        get
        {
            // Returns null when no LabelSymbol is found, and the setter does nothing in that case.
            return labels ? labels.GetText(0) : null;
        }
        set
        {
            if(labels)
            {
                labels.SetText(value, 0);
            }
        }
    }

    public string Desc
    {
        get
        {
            return labels ? labels.GetText(1) : null;
        }
        set
        {
            if(labels)
            {
                labels.SetText(value, 1);
            }
        }
    }

    /// <summary>
    /// Also records the mode as originalScaleMode, so later SetSprite(ScalingSprite) calls keep it
    /// instead of reverting to the mode captured in Awake.
    /// </summary>
    public void SetScalingSpriteMode(UIScalingSprite.ScalingMode mode)
    {
        if(ScalingSprite != null)
        {
            ScalingSprite.Mode = mode;
            originalScaleMode = mode;
        }
    }

    /// <summary>
    /// Restores originalScaleMode before loading, because the UnityAsset overload forces ScaleToFit
    /// without recording it.
    /// </summary>
    public void SetSprite(ScalingSprite scaleSprite)
    {
        if(ScalingSprite)
        {
            if(scaleSprite != null)
            {
                ScalingSprite.Mode = originalScaleMode;
                ResourceLoader.Instance.LoadInto(ScalingSprite, scaleSprite, true);
                
            }
            else
            {
                // A null asset clears the sprite name, leaving the portrait blank.
                ScalingSprite.spriteName = null;
            }
        }
    }

    public void SetSprite(UnityAsset scaleSprite)
    {
        if(ScalingSprite)
        {
            if(scaleSprite != null)
            {
                // Plain assets are always fitted whole. originalScaleMode is left as it is, so a
                // later ScalingSprite load returns to the earlier mode.
                ScalingSprite.Mode = UIScalingSprite.ScalingMode.ScaleToFit;
                ResourceLoader.Instance.LoadInto(ScalingSprite, scaleSprite, true);
            }
            else
            {
                ScalingSprite.spriteName = null;
            }
        }
    }

    /// <summary>
    /// A null texture disables the widget instead of leaving the previous picture visible.
    /// </summary>
    public void SetFullscreenTexture(UnityAsset texture)
    {
        if(FullscreenTexture)
        {
            if(texture != null)
            {
                FullscreenTexture.enabled = true;
                FullscreenTexture.mainTexture = (Texture2D)ResourceLoader.Instance.Load(texture);
            }
            else
            {
                FullscreenTexture.enabled = false;
            }
        }
    }

	/// <summary>
	/// Positional wrapper used by the simpler overloads. The fullscreen texture and second cost are
	/// optional and default to null.
	/// </summary>
	private void SetTemplateData(string id, string nameTran, string descriptionTran, int level, ScalingSprite scalingSprite, Resource cost = null, UnityAsset fullscreenTexture = null, Resource cost2 = null)
	{
		SetTemplateData(new TemplateData {
			id = id,
			nameId = nameTran,
			descriptionId = descriptionTran,
			level = level,
			scalingSprite = scalingSprite,
			costTo = cost,
			costTo2 = cost2,
			fullscreenTexture = fullscreenTexture
		});
	}

    /// <summary>
    /// Central writer shared by every overload. It sets the name, title, description, level labels,
    /// image, costs and quantity, and for titans also stars, backstory, rarity and ability. It then
    /// hides the building background and raises OnSetup. Widgets that are not assigned are skipped.
    /// </summary>
    private void SetTemplateData(TemplateData data)
    {

        //THis can occur when a building's level changes while the portrait is still loading in.
        if(buildingPortraitToLoad != null)
        {
            // Killing the fade and resetting alpha to 1 keeps the new content from staying
            // invisible at the alpha of 0 left by the building overload.
            buildingPortraitToLoad = null;

            if(ScalingSprite)
            {
                Holoville.HOTween.HOTween.Kill(ScalingSprite);
                ScalingSprite.alpha = 1;
            }
            
        }

        if(string.IsNullOrEmpty(data.id) == false)
        {
            // The GameObject takes the id as its name; a blank id keeps the previous name.
            name = data.id;
        }

        // Precedence is: an explicit name, then the translation of nameId if one exists, then
        // nameFallback. For a spell-tower titan, "dlg-titan-assign-title" is used when it is
        // translated and "Assign Ancient" otherwise.
        Title = data.name ?? (Lang.HasTran(data.nameId, true) ? Lang.Tran(data.nameId) : data.nameFallback);

        // With no description text or id but with a nameId, the code checks for a key made of
        // nameId plus "_desc". If that key exists it uses Lang.TranDesc on nameId; otherwise the
        // description is blanked.
        if(string.IsNullOrEmpty(data.description ?? data.descriptionId) && string.IsNullOrEmpty(data.nameId) == false)
        {
            if(Lang.HasTran(data.nameId + "_desc"))
            {
                Desc = Lang.TranDesc(data.nameId);
            }
            else
            {
                Desc = string.Empty;
            }
        }
        else
        {
            // This branch also runs when nameId is empty, whether or not a description was
            // supplied.
            Desc = data.description ?? Lang.Tran(data.descriptionId);
        }

        

        // A negative level means "no level". The labels are then left untouched rather than
        // cleared, which is why most non-level overloads pass -1.
        if(LevelLabel && data.level >= 0)
        {
            if(string.IsNullOrEmpty(data.levelText) == false)
            {
                LevelLabel.text = data.levelText;
            }
            else
            {
                LevelLabel.text = Lang.Tran("level-n", "Level", data.level.ToString(), "Level [Level]");
            }
            
        }

        


        if(ShortLevelLabel && data.level >= 0)
        {
            // Titan setups overwrite this further down with a two-digit format.
            ShortLevelLabel.text = StringUtils.AddCommasToNumber(data.level);
        }

        // A plain asset wins over a scaling sprite. When both are null, SetSprite clears the
        // image.
        if(data.sprite != null)
        {
            SetSprite(data.sprite);
        }
        else
        {
            SetSprite(data.scalingSprite);
        }
        // Called on every setup, so a previous fullscreen picture is hidden when the new content
        // has none.
        SetFullscreenTexture(data.fullscreenTexture);

        if(Cost != null)
        {
            if(data.costTo != null)
            {
                Cost.gameObject.SetActive(true);
                Cost.SetCost(data.costTo);
            }
            else
            {
                Cost.gameObject.SetActive(false);
            }
        }

        if(Cost2 != null)
        {
            if(data.costTo2 != null)
            {
                Cost2.gameObject.SetActive(true);
                Cost2.SetCost(data.costTo2);
            }
            else
            {
                Cost2.gameObject.SetActive(false);
            }
        }

        // Closed on every setup so it never shows data from a previous titan.
        if(StarsContextMenu != null)
        {
            StarsContextMenu.gameObject.SetActive(false);
        }

        // Precedence is: quantityStr, then a numeric quantity above 1, otherwise the label is
        // deactivated. The titan overload sets quantity to 1, so titans show no quantity.
        if(data.quantityStr != null)
        {
            PopulateUtil.Activate(XQuantity, data.quantityStr);
        }
        else if(data.quantity > 1)
        {
            string quantityAmount = StringUtils.AddCommasToNumber(data.quantity);
            PopulateUtil.Activate(XQuantity, AddXInQuantity ? Lang.Tran("x-number", "Number", quantityAmount, "x [Number]") : quantityAmount);
        }
        else
        {
            PopulateUtil.Activate(XQuantity, null);
        }

        // Keyed on the stored template rather than on data, so titan extras run only after
        // SetTemplate(TitanTemplate) has assigned it.
        if(TitanTemplate != null)
        {
            PlayerTitans playerTitans = this.GetTitans();

            if(Stars.Length > 0)
            {
                int titanStars = playerTitans.GetTitanStars(data.id);

                for(int i = 0; i < Stars.Length; i++)
                {
                    UISprite star = Stars[i];

                    if(!star)
                    {
                        continue;
                    }

                    float fill = 0;
                    // Stars below the earned count are full, and the next one is half full when
                    // progress is at least 0.5. For example, 2 stars with progress 0.7 on five
                    // sprites fill 1, 1, 0.5, 0, 0; with progress 0.3 they fill 1, 1, 0, 0, 0.
                    if(i < titanStars)
                    {
                        fill = 1f;
                    }
                    else if(i == titanStars)
                    {
                        //If more than halfway to the next star, fill it in at 50%.
                        fill = TitanUtils.GetProgressToNextStar(TitanTemplate) < 0.5f ? 0f : 0.5f;
                    }
                    else
                    {
                        fill = 0;
                    }

                    Stars[i].fillAmount = fill;
                }

                string backstoryText = string.Empty;

                //If you have at least one mastery star, get all backstory.
                if(titanStars > 0)
                {
                    if(TitanTemplate.backstory != null && TitanTemplate.backstory.Length > 0)
                    {
                        // Takes the first min(stars, entries) configured backstory entries, each
                        // followed by a blank line. The bold mastery hint is added while stars are
                        // below both the sprite count and the entry count. For example, 2 stars, 5
                        // entries and 5 sprites give entries 0 and 1 plus the hint.
                        for(int i = 0; i < System.Math.Min(titanStars, TitanTemplate.backstory.Length); i++)
                        {
                            backstoryText += Lang.Tran(TitanTemplate.backstory[i]) + "\n\n";
                        }
                        if(titanStars < System.Math.Min(Stars.Length, TitanTemplate.backstory.Length))
                        {
                            backstoryText += "[b]" + Lang.Tran("titan-backstory-mastery") + "[/b]";
                        }
                    }
                    else
                    {
                        // Without configured entries, keys are built as "titan-backstory-" + id +
                        // "-" + n, for n from 1 up to the star count. The hint is appended while
                        // stars are fewer than the sprites.
                        for(int i = 0; i < titanStars; i++)
                        {
                            backstoryText += Lang.Tran("titan-backstory-" + TitanTemplate.id + "-" + (i + 1)) + "\n\n";
                        }
                        if(titanStars < Stars.Length)
                        {
                            backstoryText += "[b]" + Lang.Tran("titan-backstory-mastery") + "[/b]";
                        }
                    }
                }
                else
                {
                    // With no stars, the long description is shown instead. For locked titans this
                    // is the obtain-location text set in SetTemplate(TitanTemplate).
                    backstoryText = data.descriptionLong;
                }

                labels.SetText3(backstoryText);

                // The wins line is written only for titans that have a mastery path.
                if(StarsProgressLabel != null && TitanTemplate.masteryPath != null)
                {
                    int offenceWon = TitanUtils.GetOffenceWon(TitanTemplate);
                    StarsProgressLabel.text = Lang.Tran("titan-mastery-wins", new Dictionary<string, string> { { "wins", offenceWon.ToString() } }, "[wins] wins");
                    
                }
            }
                

            // Rarity comes from TitanUtils, not from data.rarity. When it is null, the rarity
            // widgets keep whatever they showed before.
            Rarity rarity = TitanUtils.GetRarity(TitanTemplate);

            if(rarity != null)
            {
                
                if(RaritySprite != null)
                {
                    ConfigUtils.SetRaritySpriteColour(RaritySprite, rarity);
                }

                if(RarityName != null)
                {
                    RarityName.text = Lang.Tran(rarity.name);
                }
            }

            // Priority is: defensive ability title, then battle troop name, otherwise empty.
            if(SpecialAbility)
            {
                if(TitanTemplate.defensiveAbility != null)
                {
                    SpecialAbility.text = Lang.Tran(TitanTemplate.defensiveAbility.title);
                }
                else if(TitanTemplate.battleTroop != null)
                {
                    SpecialAbility.text = EntityConfigUtils.GetName(TitanTemplate.battleTroop);
                }
                else
                {
                    SpecialAbility.text = string.Empty;
                }
            }



            if(ShortLevelLabel && data.level >= 0)
            {
                // Zero-pads titan levels to two digits, so 7 becomes "07" and 123 stays "123".
                ShortLevelLabel.text = data.level.ToString("D2");
            }

        }

        // Always hidden here. The building overload turns it back on after this call returns.
        GameObjectUtils.SetActiveIfExists(BuildingBackground, false);

        if(OnSetup != null)
        {
            OnSetup();
        }

    }

    /// <summary>
    /// Uses the injected titans when present, otherwise the session profile. It is evaluated on
    /// each call.
    /// </summary>
    private PlayerTitans GetTitans()
    {
        if(this.titans != null)
        {
            return this.titans;
        }
        else
        {
            return Session.Instance.Profile.Titans;
        }
    }

    /// <summary>
    /// Must be called before SetTemplate(TitanTemplate) to affect level, rarity and stars. Passing
    /// null returns to the profile data.
    /// </summary>
    public void SetTitans(PlayerTitans titans)
    {
        this.titans = titans;
    }

    /// <summary>
    /// Wraps a plain asset in a ScalingSprite. The default bounds are min (0,0) and size (1,1),
    /// which covers the whole image. A null asset yields a null scalingSprite, so the image is
    /// cleared. This path passes no second cost or fullscreen texture.
    /// </summary>
    private void SetTemplateData(string id, string nameTran, string descriptionTran, int level, UnityAsset sprite, Resource cost = null, Vector2f min = null, Vector2f size = null)
    {
        Bounds bounds = ConfigUtils.CreateBounds(min ?? ConfigUtils.CreateVector2f(0f, 0f), size ?? ConfigUtils.CreateVector2f(1f, 1f));
        ScalingSprite scaleSprite = new ScalingSprite(Config.GameHandle.Root)
        {
            bounds = bounds,
            sprite_id = sprite != null ? sprite.id : null
        };
        SetTemplateData(new TemplateData {
            id = id,
            nameId = nameTran,
            descriptionId = descriptionTran,
            level = level,
            scalingSprite = sprite != null ? scaleSprite : null,
            costTo = cost
        });
    }

    private void SetSpells(List<Spell> spells)
    {
        if(SpellsGrid != null)
        {
            int oldCount = spellsList != null ? spellsList.Count : 0;
            // Sorts a copy so the caller's list keeps its order. The order is descending by mana,
            // so spells costing 3, 8 and 5 appear as 8, 5, 3.
            spells = new List<Spell>(spells);
            spells.Sort((Spell a, Spell b) => b.Template.mana - a.Template.mana);

            int index = 0;
            // ContentFiller pairs each spell with a pooled or new widget and calls back once per
            // spell. That callback sets the tooltip, the nested portrait and the image.
            ContentFiller.ContentFill(SpellsGrid.gameObject, SpellsPrefab, spellsList, spells, (spellUi, spell) =>
            {
                SpellTooltipAnchor spellAnchor = spellUi.GetComponent<SpellTooltipAnchor>();
                if(spellAnchor != null)
                {
                    spellAnchor.ConstrainWithinViewport = true;
                    spellAnchor.SetSpell(spell);
                }

                PortraitPanelSymbol portrait = spellUi.GetComponent<PortraitPanelSymbol>();
                if(portrait != null)
                {
                    // Nested spell portraits reuse this class through the SpellTemplate overload.
                    // Their info button is shown only when the tooltip reports a summon for the
                    // spell.
                    portrait.SetTemplate(spell.Template);
                    if(portrait.InfoButton != null)
                    {
                        if(spellAnchor.GetSpellSummon(true) != null)
                        {
                            portrait.InfoButton.gameObject.SetActive(true);
                        }
                        else
                        {
                            portrait.InfoButton.gameObject.SetActive(false);
                        }
                    }
                }

				ResourceLoader.Instance.LoadInto(spellUi, spell.Template.uiImage, true);
                // Names each widget by its position in the sorted order.
                spellUi.gameObject.name = index.ToString("###");
                ++index;
            });

            int newCount = spellsList != null ? spellsList.Count : 0;
            // The grid is repositioned only when the widget count changed; same-sized refills keep
            // the current layout.
            if(oldCount != newCount)
            {
                SpellsGrid.Reposition();
            }
        }
    }

    /// <summary>
    /// Titan setup. It builds the text and lock messages, fills spells, sets the bonus markers,
    /// runs SetTemplateData, and then applies used, element and evolve states plus greying. The
    /// template is stored first because SetTemplateData reads it back through TitanTemplate.
    /// </summary>
    public void SetTemplate(TitanTemplate template, TitanLockedType lockedInfo = TitanLockedType.AsUnlocked, bool spellTower = false, string selectedTitanId = null, TitanElementType enabledElement = TitanElementType.TitanElementWildcard, bool showEventBonus = true, bool evolving = false)
    {
        this.template = template;

        TemplateData data = new TemplateData();

        
        if(template != null)
        {
            data.id = template.id;
            data.nameId = template.name;
            data.level = this.GetTitans().GetTitanLevel(template);
            data.rarity = this.GetTitans().GetTitanRarity(template);

            // Lock text priority is: the translated obtain location, then the "<id>-locked" key,
            // then the generic message. The same text feeds description, descriptionLong and
            // CollectLabel.
            if(lockedInfo == TitanLockedType.AsLocked && data.level <= 0)
            {
                string titanLockText;
                if(!string.IsNullOrEmpty(template.obtainLocation) && Lang.HasTran(template.obtainLocation))
                {
                    data.descriptionLong = titanLockText = Lang.Tran(template.obtainLocation);
                    data.description = titanLockText;
                }
                else
                {
                    if(Lang.HasTran(template.id + "-locked"))
                    {
                        data.descriptionLong = titanLockText = Lang.Tran(template.id + "-locked");
                        data.description = titanLockText;
                    }
                    else
                    {
                        data.descriptionLong = titanLockText = Lang.Tran("titan-locked-generic", "Found in Relic Chests and Ancient Chests");
                        data.description = titanLockText;
                    }

                }

            }
            else
            {
                data.descriptionId = template.description;
            }

            // Unowned guests replace the level label with "<id>-guest" or the generic guest text.
            if(lockedInfo == TitanLockedType.AsGuest && data.level <= 0)
            {
                if(Lang.HasTran(template.id + "-guest"))
                {
                    data.levelText = Lang.Tran(template.id + "-guest");
                }
                else
                {
                    data.levelText = Lang.Tran("titan-guest-generic", "GUEST ANCIENT");
                }

            }

            data.scalingSprite = template.portrait;
            data.fullscreenTexture = template.fullscreenPortrait;
            data.quantity = 1;
            

            if(string.IsNullOrEmpty(data.descriptionLong))
            {
                data.descriptionLong = Lang.Tran(template.descriptionLong);
            }

            // Spells are fetched at no less than level 1, so an unowned titan at level 0 previews
            // its level-1 spells.
            SetSpells(TitanUtils.GetSpells(template, System.Math.Max(data.level, 1), data.rarity, true));

            if(spellTower)
            {
                data.nameId = "dlg-titan-assign-title";
                data.nameFallback = "Assign Ancient";
            }

        }

        // Locked means level exactly 0 and a state other than guest or unlocked. The AlreadyUsed
        // states force it to true further down regardless of level.
        titanIsLocked = data.level == 0 && (lockedInfo != TitanLockedType.AsGuest && lockedInfo != TitanLockedType.AsUnlocked);

        if(SelectedMarker != null)
        {
            bool isSelectedId = !string.IsNullOrEmpty(selectedTitanId) && template.id == selectedTitanId;
            SelectedMarker.SetActive(isSelectedId);
        }

        // When showEventBonus is false, the bonus markers keep their previous state instead of
        // being reset.
        if(showEventBonus)
        {
            GameObjectUtils.SetActiveIfExists(BonusMarker, false);
            GameObjectUtils.SetActiveIfExists(BonusEventMarker, false);
            GameObjectUtils.SetAllActive(false, BonusResources);

            int bonusIndex = 0;

            int titanManaBoost = DailyCampaignUtils.GetTitanManaBoost(template.elementType);
            if(titanManaBoost > 0)
            {
                if(BonusMarker != null)
                {
                    BonusMarker.SetActive(true);
                    if(BonusAmountLabel != null)
                    {
                        BonusAmountLabel.text = Lang.Tran("daily-campaign-boost-amount", "amount", titanManaBoost.ToString(), "+[amount]");
                    }
                }

                // The mana boost fills the first bonus slot with a custom icon and text.
                if(bonusIndex < BonusResources.Length)
                {
                    ResourceAmountSymbol r = BonusResources[bonusIndex];
                    GameObjectUtils.SetActiveIfExists(r, true);
                    r.SetCustomIcon(Config.Shared.uiConfig.titanManaSprite);
                    r.SetCustomText(Lang.Tran("daily-campaign-boost-amount", "amount", StringUtils.AddCommasToNumber(titanManaBoost)), ResourceType.Custom);
                    ++bonusIndex;
                }
            }

            PointsEvent eventBonusConfig;
            int eventBonusAmount;
            // The event boost fills its marker only when the config's resource visual resolves,
            // and it takes the next free slot. With a one-slot array that a mana boost already
            // used, it gets no slot.
            if(ResourceDropEventUtils.GetTitanEventResourceBoost(TileWorld.Primary, template, out eventBonusConfig, out eventBonusAmount))
            {
                ResourceVisual visual = Config.Shared.GetResourceVisualById(eventBonusConfig.customResourceVisual);
                if(BonusEventMarker != null && visual != null)
                {
                    BonusEventMarker.gameObject.SetActive(true);
                    if(BonusEventSprite != null && visual != null)
                    {
                        ResourceLoader.Instance.LoadInto(BonusEventSprite, visual.icon, true);
                        BonusEventSprite.gameObject.SetActive(true);
                    }

                    PopulateUtil.Populate(BonusEventLabel, Lang.Tran("event-currency-bonus-amount", "amount", eventBonusAmount.ToString()));
                }

                if(bonusIndex < BonusResources.Length)
                {
                    ResourceAmountSymbol cost = BonusResources[bonusIndex];
                    GameObjectUtils.SetActiveIfExists(cost, true);
                    cost.SetType(eventBonusConfig.resourceType);
                    cost.SetCustomText(Lang.Tran("daily-campaign-boost-amount", "amount", StringUtils.AddCommasToNumber(eventBonusAmount)), ResourceType.Custom);
                    ++bonusIndex;
                }
            }
        }


        // Runs after the bonus markers are set and before the lock and disabled states, which are
        // applied on top of its output.
        SetTemplateData(data);

        bool guestMessageSet = false;

        // Titans already used in battle count as locked at any level, and guestMessageSet makes
        // the disabled label show the won or lost result.
        if(lockedInfo == TitanLockedType.AlreadyUsedLost || lockedInfo == TitanLockedType.AlreadyUsedWin)
        {
            Debug.Log("<color=lime>Titan " + template.id + " is " + lockedInfo.ToString() + "</color>");
            titanIsLocked = true;
            guestMessageSet = true;
        }

        // The wildcard element turns the element check off. Any other element disables titans
        // whose element does not match.
        bool diffElementLock = enabledElement != TitanElementType.TitanElementWildcard && !TitanUtils.DoesElementMatch(template.elementType, enabledElement);

        bool unusable = diffElementLock || titanIsLocked;

        // Hidden first so a reused panel clears a previous state. The element message takes
        // priority over the won or lost message.
        GameObjectUtils.SetActiveIfExists(DisabledNode, false);
        if(diffElementLock && DisabledNode != null) 
        {
            DisabledNode.SetActive(true);

            if(DisabledLabel != null)
            {
                DisabledLabel.text = Lang.Tran("daily-campaign-titan-disabled", "element", TitanUtils.GetElementNameCaps(enabledElement), "[element] ONLY");
            }
        }
        else if(guestMessageSet && DisabledNode != null)
        {
            DisabledNode.SetActive(true);

            if(DisabledLabel != null)
            {
                if(lockedInfo == TitanLockedType.AlreadyUsedLost)
                {
                    DisabledLabel.text = Lang.Tran("relic-war-ancient-lost", "Defeated");
                }
                else
                {
                    DisabledLabel.text = Lang.Tran("relic-war-ancient-won", "Victorious");
                }
            }
        }

        // Locked titans show their lock text in CollectLabel and hide CollectLabelConflict.
        if(lockedInfo == TitanLockedType.AsLocked && CollectLabel != null)
        {
            CollectLabel.gameObject.SetActive(true);
            CollectLabel.text = data.description;
            if(CollectLabelConflict != null)
            {
                CollectLabelConflict.gameObject.SetActive(false);
            }
        }

        if(evolving)
        {
            GameObjectUtils.SetActiveIfExists(CollectLabelConflict, false);
            GameObjectUtils.SetActiveIfExists(EvolveRoot, true);

            Rarity rarity = TitanUtils.GetRarity(template);
            Rarity nextRarity = TitanUtils.GetNextRarity(template);
            // With both a current and a next rarity, the label shows the from/to text. With only a
            // current rarity it shows the maximum text, and with neither it is empty.
            if(rarity != null && nextRarity != null)
            {
                EvolveLabel.text = Lang.Tran("titan-evolve-description", new Dictionary<string, string>{ 
                    { "fromrarity", TitanUtils.GetRarityNameColoured(rarity) }, { "torarity", TitanUtils.GetRarityNameColoured(nextRarity) }
                }, "Ascend this ancient from [fromrarity] to [torarity]");
            }
            else if(rarity != null)
            {
                EvolveLabel.text = Lang.Tran("titan-evolve-max-description", "rarity", TitanUtils.GetRarityNameColoured(rarity), "Ancient cannot be evolved further as it is already [rarity]");
            }
            else
            {
                EvolveLabel.text = string.Empty;
            }

        }

        // Unusable titans are greyed, their button is disabled and the rooster is refreshed with
        // 0. The else branch reverses each step, so a reused panel recovers.
        if(unusable)
        {
            if(ScalingSprite != null)
            {
                UIUtils.Grayscale(ScalingSprite);
            }

            ButtonSymbol buttonS = GetComponent<ButtonSymbol>();
            if(buttonS != null)
            {
                buttonS.Disable();
            }

            if(Rooster != null)
            {
                Rooster.Refresh(0);
            }

        }
        else
        {
            if(ScalingSprite != null)
            {
                UIUtils.UnsetGrayscale(ScalingSprite);
            }

            ButtonSymbol buttonS = GetComponent<ButtonSymbol>();
            if(buttonS != null)
            {
                buttonS.Enable();
            }

            EnableRooster();

        }
    }

    /// <summary>
    /// Swaps the star row for the special-ability label in spell-tower layouts, and back again
    /// otherwise. It does not depend on which template is set.
    /// </summary>
    public void SetupCompactForSpellTower(bool spellTower)
    {
        if(spellTower)
        {
            foreach(UISprite star in Stars)
            {
                GameObjectUtils.SetActiveIfExists(star, false);
            }
            GameObjectUtils.SetActiveIfExists(SpecialAbility, true);

        }
        else
        {
            foreach(UISprite star in Stars)
            {
                GameObjectUtils.SetActiveIfExists(star, true);
            }
            GameObjectUtils.SetActiveIfExists(SpecialAbility, false);
        }


    }

    /// <summary>
    /// Leaves the stored template unchanged. The name combines the rarity key derived from the
    /// statue level with the upgrade path name, and level -1 keeps the level labels as they were.
    /// </summary>
    public void SetTemplate(Statue statue)
    {
        TemplateData data = new TemplateData();
        if(statue != null)
        {
            data.id = statue.id;
            data.name = Lang.Tran("statue-with-rarity", new Dictionary<string, string> { { "rarity", Lang.Tran(PlayerStatues.GetStatueRarityKey(statue.level)) }, { "statue", Lang.Tran(statue.upgradePath.name) } });
            data.sprite = Config.Shared.uiConfig.statueIcon;
        }
        data.level = -1;
        SetTemplateData(data);
    }

    /// <summary>
    /// Building data carries no image, so SetTemplateData clears the sprite before the portrait is
    /// queued. A null template gives level -1.
    /// </summary>
    public void SetTemplate(BuildingTemplate template, int quantity = 1, bool force3d = false)
    {
        this.template = template;

        TemplateData data = new TemplateData();
        if(template != null)
        {

            data.id = template.id;
            data.nameId = DecideName(template.name, template.upgradePath);
            // An empty description falls back to the upgrade path's description.
            data.descriptionId = string.IsNullOrEmpty(template.description) && template.upgradePath != null ? template.upgradePath.description : template.description;
            data.level = template.level;
            data.costTo = template.cost != null ? template.cost : null;
            data.costTo2 = template.extraCost != null ? template.extraCost : null;

        }
        else
        {
            data.level = -1;
        }
        data.quantity = quantity;
        SetTemplateData(data);

        if(ScalingSprite)
        {
            // Must follow SetTemplateData, which clears any pending building. Setting it earlier
            // would cancel this load.
            buildingPortraitToLoad = template;

            // The rect insets 0.1 on each side, marking the central 80% of the sprite. Alpha 0
            // hides it until Update fades the portrait in.
            ScalingSprite.Center = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
            ScalingSprite.alpha = 0;
        }

        // Turned back on after SetTemplateData hid it.
        GameObjectUtils.SetActiveIfExists(BuildingBackground, true);

    }

    /// <summary>
    /// A non-negative overrideLevel wins; otherwise the template level is used, or -1 when the
    /// template is null.
    /// </summary>
    public void SetTemplate(TroopTemplate template, int overrideLevel = -1)
    {
        this.template = template;

        SetTemplateData(template != null ? template.id : null,
            template != null ? this.DecideName(template.name, template.upgradePath) : null,
            template != null ? string.IsNullOrEmpty(template.description) && template.upgradePath != null ? template.upgradePath.description : template.description : null,
            overrideLevel >= 0 ? overrideLevel : template != null ? template.level : -1,
            template != null ? template.portrait : null,
            template != null ? template.cost : null,
			null,
			template != null ? template.extraCost : null);
    }

    public void SetTemplate(BannerTemplate template)
    {
        this.template = template;

        SetTemplateData(template != null ? template.id : null,
            template != null ? DecideName(template.name, template.upgradePath) : null,
            template != null ? string.IsNullOrEmpty(template.description) && template.upgradePath != null ? template.upgradePath.description : template.description : null,
            template != null ? template.level : -1,
            template != null ? template.uiImage : null,
            template != null ? template.cost : null);

    }

	/// <summary>
	/// Spells show no description id and no level.
	/// </summary>
	public void SetTemplate(SpellTemplate template)
	{
		this.template = template;

        SetTemplateData(
            template != null ? template.id : null,
            template != null ? template.name : null,
            null,
            -1,
            template != null ? template.uiImage : null);
	}

    public void SetTemplate(ShopCategory template)
    {
        this.template = template;
        ScalingSprite uiImage = template != null ? template.uiImage : null;
        SetTemplateData(template != null ? template.id : null, template != null ? template.name : null, null, -1, uiImage);
    }

    public void SetTemplate(ResourceBundle template)
    {
        this.template = template;
        // The cost shown is the spend resource that ResourceExt derives from the bundle.
        SetTemplateData(template != null ? template.id : null, template != null ? template.name : null, null, -1, template != null ? template.uiImage : null, template != null ? ResourceExt.GetSpendResource(template) : null);
    }

    private CurrencyReward GetCurrencyReward(InAppPurchaseBundle template)
    {
        InAppPurchaseBundleItem item = System.Array.Find(template.items, (InAppPurchaseBundleItem i) => i.reward is CurrencyReward);
        return item != null ? item.reward as CurrencyReward : null;
    }

    /// <summary>
    /// Title priority is the bundle's name override and then the purchase bundle's name.
    /// Description priority is its description override and then the bundle's info description. The
    /// image is the default shop sprite unless shopImage resolves to a sprite.
    /// </summary>
    public void SetTemplate(TimeLimitedBundle timeLimitedBundle)
    {
        template = timeLimitedBundle;
        InAppPurchaseBundle bundleData = Config.Shared.GetInAppPurchaseBundleById(timeLimitedBundle.bundle);

        string titleStr = null;
        if(timeLimitedBundle != null)
        {
            if(!string.IsNullOrEmpty(timeLimitedBundle.nameOverride))
            {
                titleStr = timeLimitedBundle.nameOverride;
            }
            else if(bundleData != null && bundleData.bundleName != null)
            {
                titleStr = bundleData.bundleName;
            }
        }

        string descStr = null;
        if(timeLimitedBundle != null)
        {
            if(!string.IsNullOrEmpty(timeLimitedBundle.infoDescriptionOverride))
            {
                descStr = timeLimitedBundle.infoDescriptionOverride;
            }
            else if(bundleData != null && bundleData.infoDescription != null)
            {
                descStr = bundleData.infoDescription;
            }
        }

        ScalingSprite sprite = Config.Shared.uiConfig.timeLimitedBundleShopDefaultSprite;
        if(timeLimitedBundle != null && !string.IsNullOrEmpty(timeLimitedBundle.shopImage))
        {
            ScalingSprite overrideSprite = ResourceLoader.Instance.GetScalingSpriteByID(timeLimitedBundle.shopImage);
            if(overrideSprite != null)
            {
                sprite = overrideSprite;
            }
        }

        SetTemplateData(timeLimitedBundle != null ? timeLimitedBundle.id : null, titleStr, null, -1, sprite, null);

        if(template != null)
        {
            // Written after SetTemplateData so the general text setup does not overwrite it.
            labels.SetText2(Lang.Tran(descStr));
        }

        // Bundles are priced in real money, so both resource cost slots are hidden and the store
        // price string for the SKU is shown.
        if(Cost != null)
        {
            Cost.gameObject.SetActive(false);
        }

        if(Cost2 != null)
        {
            Cost2.gameObject.SetActive(false);
        }

        if(NonResourceCost != null && bundleData != null)
        {
            NonResourceCost.gameObject.SetActive(true);

            NonResourceCost.text = WolfIAP.GetPriceStr(bundleData.sku);

        }
    }

    public void SetTemplate(InAppPurchaseBundle template)
    {
        this.template = template;

        string titleStr = null;
        // The bundle name is used only when it has a translation; otherwise the SKU's name becomes
        // the title.
        if(template != null && !string.IsNullOrEmpty(template.bundleName) && Lang.HasTran(template.bundleName))
        {
            titleStr = template.bundleName;
        }
        else if(template != null && template.sku != null)
        {
            titleStr = template.sku.name;
        }

        SetTemplateData(template != null ? template.id : null, titleStr, template != null ? template.infoDescription : null, -1, template != null ? template.uiImage : null, null);

        if(template != null)
        {
            // The long description goes to the third text slot, separate from the info description
            // passed as descriptionId.
            labels.SetText3(Lang.Tran(template.description));
        }

        if(Cost != null)
        {
            Cost.gameObject.SetActive(false);
        }

        if(Cost2 != null)
        {
            Cost2.gameObject.SetActive(false);
        }

        if(NonResourceCost != null)
        {
            NonResourceCost.gameObject.SetActive(true);

            NonResourceCost.text = WolfIAP.GetPriceStr(template.sku);

        }
    }

    public void SetTemplate(ShopChestItem template)
    {
        this.template = template;
        SetTemplateData(template != null ? template.id : null, template != null ? template.name : null, null, -1, template != null ? template.uiImage : null, template != null ? template.cost : null);
    }

    public void SetTemplate(ShopChestConfig template)
    {
        this.template = template;
        // A null config clears the stored template and returns without touching any widget or
        // raising OnSetup.
        if(template == null)
        {
            return;
        }

        ClientChestTemplate chestTemplate = Config.Shared.GetClientChestById(template.chestId);

        Resource cost = template.cost;
        // The sale price goes into the second cost slot only while the config is on sale.
        Resource saleCost = template.sale ? template.saleCost : null;
        // An explicit image id wins over the chest's own image. Name and description fall back to
        // the chest in the same way.
        ScalingSprite sprite = !string.IsNullOrEmpty(template.uiImage) ? ResourceLoader.Instance.GetScalingSpriteByID(template.uiImage): chestTemplate != null ? chestTemplate.uiImage : null;

        SetTemplateData(template.id,
            !string.IsNullOrEmpty(template.name) ? template.name : chestTemplate != null ? chestTemplate.name : null,
            !string.IsNullOrEmpty(template.description) ? template.description : chestTemplate != null ? chestTemplate.descr : null,
            -1, sprite, cost, null, saleCost);

        if(SaleBadge != null)
        {
            SaleBadge.SetActive(template.sale);
        }
    }

    public void SetTemplate(AllianceProjectTemplate template, bool favourUpgradePathName = false)
    {
        this.template = template;

        SetTemplateData(template != null ? template.id : null,
            template != null ? this.DecideName(template.name, template.upgradePath, favourUpgradePathName) : null,
            template != null ? this.DecideDescription(template.description, template.upgradePath) : null,
            template != null ? template.level : -1,
            template != null ? template.uiImage : null,
            template != null ? template.resourceRequired : null);
    }

    /// <summary>
    /// The count shown is the experience the material gives, truncated to int. No level is set, so
    /// level labels receive 0.
    /// </summary>
    public void SetTemplate(EnhanceMaterialTemplate template, int quantity = 1)
    {
        this.template = template;

        TemplateData data = new TemplateData();
        if(template != null)
        {

            data.id = template.id;
            data.nameId = template.name;
            data.sprite = template.uiImage;
            data.quantity = (int)template.experienceGiven;

        }
        SetTemplateData(data);

    }

    /// <summary>
    /// Checks the reward types in order and calls the first matching overload; unknown types leave
    /// the panel unchanged. Chest counts multiply, so a reward of 3 chests with quantity 2 shows 6.
    /// </summary>
    public void SetTemplate(BaseReward template, int quantity, bool largeReward = false)
    {
        if(template is TitanLevelReward)
        {
            this.SetTemplate(template as TitanLevelReward);
        }
        else if(template is CurrencyReward)
        {
            this.SetTemplate((template as CurrencyReward), quantity);
        }
        else if(template is BattleBoosterReward)
        {
            this.SetTemplate((template as BattleBoosterReward), quantity, largeReward);
        }
        else if(template is AllianceRoleReward)
        {
            this.SetTemplate(template as AllianceRoleReward);
        }
        else if(template is ChestReward)
        {
            this.SetTemplate(template as ChestReward, (template as ChestReward).quantity * quantity);
        }
        else if(template is BuildingReward)
        {
            this.SetTemplate((BuildingReward)template, quantity);
        }
        else if(template is MaterialReward)
        {
            this.SetTemplate((MaterialReward)template, quantity, largeReward);
        }
        else if(template is EvolutionMaterialReward)
        {
            this.SetTemplate((EvolutionMaterialReward)template, quantity, largeReward);
        }
        else if(template is SwitchReward)
        {
            this.SetTemplate(template as SwitchReward);
        }
        else if(template is StatueReward)
        {
            this.SetTemplate(template as StatueReward);
        }
        else if(template is PlayerNameChangeReward)
        {
            this.SetTemplate(template as PlayerNameChangeReward);
        }
    }

    public void SetTemplate(BuildingReward template, int quantity)
    {
        SetTemplate(template.building, quantity);
    }

    public void SetTemplate(TitanLevelReward template)
    {
        // Uses the default lock, element and evolve settings.
        this.SetTemplate(template.titan, TitanLockedType.AsUnlocked, false, null, TitanElementType.TitanElementWildcard, true, false);
    }

    public void SetTemplate(CurrencyReward template, int quantity)
    {
        this.SetTemplate(template.resource, quantity);
    }

    public void SetTemplate(MaterialReward matTemplate, int quantity, bool largeReward)
    {
        this.template = matTemplate;

        TemplateData data = new TemplateData();
        if(matTemplate != null)
        {

            // The title combines the material's name and its experience amount. Large rewards use
            // the scaling image when one exists, otherwise the small image.
            data.name = Lang.Tran("primus-plus-quantity", new Dictionary<string, string> { { "name", ConfigUtils.GetName(matTemplate) }, { "quant", StringUtils.AddCommasToNumber(ConfigUtils.GetExperienceAmount(matTemplate)) } }, "[name] [quant]");

            if(largeReward && ConfigUtils.GetScalingSprite(matTemplate) != null)
            {
                data.scalingSprite = ConfigUtils.GetScalingSprite(matTemplate);

            }
            else
            {
                data.sprite = ConfigUtils.GetUiImage(matTemplate);
            }
            data.quantity = quantity;
        }
        SetTemplateData(data);
    }


    public void SetTemplate(EvolutionMaterialReward evoMatTemplate, int quantity, bool largeReward)
    {
        this.template = evoMatTemplate;

        TemplateData data = new TemplateData();
        if(evoMatTemplate != null)
        {
            if(largeReward && evoMatTemplate.evolutionMaterial.largeUIImage != null)
            {
                data.description = Lang.Tran(evoMatTemplate.evolutionMaterial.description, TitanUtils.GetEvoReplacements(evoMatTemplate.evolutionMaterial));
                data.sprite = evoMatTemplate.evolutionMaterial.largeUIImage;
            }
            else
            {
                data.sprite = ConfigUtils.GetUiImage(evoMatTemplate);
            }
            data.name = ConfigUtils.GetName(evoMatTemplate);
            data.quantity = quantity;
        }
        SetTemplateData(data);

        // Applied after SetTemplateData, which does not reset the mode. It also becomes
        // originalScaleMode for later loads.
        if(largeReward && evoMatTemplate.evolutionMaterial.largeUIImage != null)
        {
            SetScalingSpriteMode(UIScalingSprite.ScalingMode.ScaleToFillAuto);
        }

    }


    public void SetTemplate(PlayerNameChangeReward template)
    {
        TemplateData data = new TemplateData();
        if(template != null)
        {
            // The count shown is the number of name changes granted.
            data.nameId = "reward-name-change";
            data.sprite = Config.Shared.uiConfig.nameChangeImage;
            data.quantity = template.changes;
        }
        SetTemplateData(data);
    }

    public void SetTemplate(Resource template, int quantity)
    {
        TemplateData data = new TemplateData();
        if(template != null)
        {
            // The resource type name becomes the GameObject name.
            data.id = template.type.ToString();

            // Amounts above 1 get a combined "number-of-resource" title; single units use the
            // plain name id.
            if(template.amount > 1)
            {
                data.name = Lang.Tran("number-of-resource", new Dictionary<string, string> { { "Number", StringUtils.AddCommasToNumber(template.amount) }, { "Resource", WolfLang.GetName(template.type) } }, "[Number] [Resource]");
            }
            else
            {
                data.nameId = WolfLang.GetNameId(template.type, true);
            }
            data.descriptionId = WolfLang.GetDescId(template.type);

            // The named currencies use fixed portraits from the UI config. Other types try an
            // event resource visual first and then the generic icon asset.
            switch(template.type)
            {
                case ResourceType.Platinum:
                    data.scalingSprite = Config.Shared.uiConfig.platinumPortrait;
                break;

                case ResourceType.Premium:
                    data.scalingSprite = Config.Shared.uiConfig.premiumPortrait;
                break;

                case ResourceType.Stones:
                    data.scalingSprite = Config.Shared.uiConfig.stonesPortrait;
                break;

                case ResourceType.Gold:
                    data.scalingSprite = Config.Shared.uiConfig.goldPortrait;
                break;

                case ResourceType.Onyx:
                data.scalingSprite = Config.Shared.uiConfig.loyaltyPortrait;
                break;

                case ResourceType.Honour:
                    data.scalingSprite = Config.Shared.uiConfig.honourPortrait;
                break;

                case ResourceType.Mithril:
                    data.scalingSprite = Config.Shared.uiConfig.mithrilPortrait;
                break;

                case ResourceType.MithrilResetToken:
                    data.scalingSprite = Config.Shared.uiConfig.mithrilResetTokenPortrait;
                break;

                default:
                {
                    ResourceVisual visual = ResourceDropEventUtils.GetResourceVisual(template.type);
                    if(visual != null)
                    {
                        data.sprite = visual.image;
                    }
                    else
                    {
                        data.sprite = ResourceAmountSymbol.GetIconAsset(template.type);
                    }
                }
                break;
            }
            

        }
        data.level = -1;
        data.quantity = quantity;
        SetTemplateData(data);

    }

    public void SetTemplate(BattleBoosterReward template, int quantity, bool largeReward)
    {
        this.SetTemplate(template.boost, quantity, largeReward);
    }

    public void SetTemplate(AllianceRoleReward template)
    {
        this.SetTemplate(template.role);
    }

    public void SetTemplate(AllianceRole template)
    {
        // The profile's IsFemale flag selects the gendered name and description ids.
        bool player = Session.Instance.Profile.IsFemale;

        SetTemplateData(template != null ? template.id : null,
            template != null ? AllianceUtils.GetNameIdSingular(template, player) : null,
            template != null ? AllianceUtils.GetDescId(template, player) : null,
            -1,
            template != null ? template.icon : null);
    }

    public void SetTemplate(StatueReward statueReward)
    {
        this.SetTemplate(Config.Shared.GetStatueById(statueReward.statue_id));
    }

    public void SetTemplate(ChestReward template, int quantity)
    {
        TemplateData data = new TemplateData();
        if(template != null)
        {
            // The id comes from the chest id field. Name, description and image come only when the
            // chest itself resolves.
            data.id = template.chestId_id;
            if(template.chestId != null)
            {
                data.nameId = template.chestId.name;
                data.descriptionId = template.chestId.descr;
                data.scalingSprite = template.chestId.uiImage;
            }
        }
        data.quantity = quantity;
        data.level = -1;
        SetTemplateData(data);

    }

    public void SetTemplate(BaseBoost boost, int quantity = 1, bool largeImage = false)
    {
        this.template = boost;

        TemplateData data = new TemplateData();
        if(boost != null) 
        {
            data.id = boost.id;
            data.nameId = boost.name;
            data.descriptionId = boost.description;
            // A large image uses only the bundle image. Otherwise both images are set, and since a
            // plain asset wins in SetTemplateData, boost.image shows whenever it is non-null.
            if(largeImage && boost.bundleImage != null)
            {
                data.scalingSprite = boost.bundleImage;
            }
            else
            {
                data.scalingSprite = boost.uiImage;
                data.sprite = boost.image;
            }

            data.quantity = quantity;

            // Rarity widgets are written directly, before SetTemplateData, because it handles
            // rarity only for titans.
            if(boost.baseRarity != null)
            {
                if(RaritySprite != null)
                {
                    ConfigUtils.SetRaritySpriteColour(RaritySprite, boost.baseRarity);
                }
                
                if(RarityName != null)
                {
                    RarityName.text = Lang.Tran(boost.baseRarity.name);
                }

            }

            if(InfoButton != null)
            {
                // The info button appears only for boosts that name an extra squad.
                if(string.IsNullOrEmpty((boost as BattleSetupBoost).extraSquad_id))
                {
                    InfoButton.gameObject.SetActive(false);
                }
                else
                {
                    InfoButton.gameObject.SetActive(true);
                }
            }
            
            SetTemplateData(data);
        }



    }

    public void SetTemplate(SwitchReward template)
    {
        // Shows the first quest whose showSwitch equals the reward's switch. If none matches, the
        // quest overload receives null and writes an empty panel.
        this.SetTemplate(Config.Shared.quests.FirstOrDefault(q => q.showSwitch == template.playerSwitch));
    }

    public void SetTemplate(QuestTemplate template)
    {
        this.template = template;

        TemplateData data = new TemplateData();
        if(template != null)
        {
            data.id = template.id;
            data.nameId = template.name;
            data.descriptionId = template.desc;
            data.sprite = template.icon;
        }
        SetTemplateData(data);

    }

    /// <summary>
    /// An empty name falls back to the upgrade path name. A given name is replaced by the upgrade
    /// path name when that has a translation and either the caller favours it or this panel shows a
    /// level label. Otherwise the template's own name is kept.
    /// </summary>
    private string DecideName(string name, UpgradePath upgradePath, bool favourUpgradePathName = false)
    {
        if(string.IsNullOrEmpty(name))
        {
            return upgradePath != null ? upgradePath.name : null;
        }

        if(upgradePath != null && (favourUpgradePathName || ShortLevelLabel != null || LevelLabel != null) && Lang.HasTran(upgradePath.name))
        {
            return upgradePath.name;
        }

        return name;
    }

    /// <summary>
    /// Falls back to the upgrade path description only when the given description is empty, and
    /// returns null when there is neither.
    /// </summary>
    private string DecideDescription(string description, UpgradePath upgradePath)
    {
        if(!string.IsNullOrEmpty(description))
        {
            return description;
        }

        if(upgradePath != null)
        {
            return upgradePath.description;
        }

        return null;
    }

    /// <summary>
    /// Applies the titan rooster only when the stored template is a titan and a Rooster is
    /// assigned.
    /// </summary>
    private void EnableRooster()
    {
        if(template is TitanTemplate)
        {
            TitanTemplate titanTemplate = template as TitanTemplate;
            if(Rooster != null)
            {
                RoosterUtils.SetIndividualTitanRooster(Rooster, titanTemplate);
            }
        }
    }

    /// <summary>
    /// Defaults to level 0 and quantity 0, so overloads without a level set -1 to keep the level
    /// labels as they were. A level left at 0 is still written to them.
    /// </summary>
    internal struct TemplateData
    {
        internal string id;
        internal string nameId;
        internal string nameFallback;
        internal string descriptionId;
        internal string descriptionLong;
        internal string name;
        internal string description;
        internal int level;
        internal Rarity rarity;
        internal string levelText;
        internal string quantityStr;
        internal int quantity;
        public UnityAsset sprite;
        internal ScalingSprite scalingSprite;
        internal Resource costTo;
        internal Resource costTo2;
        internal UnityAsset fullscreenTexture;

    }
}
