/*
 * Shows the titan's spells as deploy buttons laid out by mana cost, a "current of max" mana label
 * and a column of mana slots holding particle elements, and acts as the attacker state's mana
 * display. Start subscribes to the attacker state and the battle director and calls Populate,
 * which rebuilds the buttons, slots and portrait from the world setup. Later titan or mana-given
 * changes only set a flag, and Update turns that flag into another Populate. Mana changes go
 * through SetMana, which caches the value in lastMana, refreshes every button and, when asked,
 * refills the slots from index 0. AddMana also feeds impulses into flash and scale pulses that
 * Update decays each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using ServerData = com.torvinex.wolf.model;
using math = System.Math;

using com.torvinex.wolf.model;


using System.Linq;
using Holoville.HOTween;
using com.torvinex.wolf;
using UnityEngine;

public class BattleSpellsBar : MonoBehaviour, IManaDisplay
{
	private const float BarHeightOffset = 10;
	
	[SerializeField] private GameObject ManaParticlePrefab;
	public DeploySpellButton ButtonPrefab;
	public GameObject changeTitanButton;
	
	public UISprite FlashOnManaAdd;
	public float ManaFlashImpulse = 0.3f;
	public float ManaFlashGravity = 1;
	/// <summary>
	/// Rate of change of the flash sprite's alpha per second; AddMana raises it and Update lowers
	/// it by ManaFlashGravity each second.
	/// </summary>
	private float manaFlashVelocity;

	public UIWidget ScaleOnManaAdd;
	public float ManaAddScaleImpulse = 0.3f;
	public float ManaAddScaleGravity = 1;
	private float manaScaleVelocity;
	/// <summary>
	/// Size multiplier applied to the nominal size of ScaleOnManaAdd; 1 is the rest size.
	/// </summary>
	private float manaScale = 1;
	private Vector2 scaleOnManaAddNominal;
	public Material FlashOnManaAddMaterial;
	
	public GameObject TitanPortrait;
	public GameObject TitanPortraitCollision;
	public float TitanScale = 0.5f;
	public float ManaBarFlowSpeed = 0.1f;
	public int ManaAmountLabelYOffest = 10;

	public GameObject DynamicElements;
	
	public event Action<BattleDeployButton, bool> ButtonPressed;

	/// <summary>
	/// Slots under this object, sorted by ascending world y in CollectManaSlots; after a bootstrap,
	/// slot i holds the particle for mana point i+1.
	/// </summary>
	private ManaSlot[] manaSlots;
	private int nextManaSlotAllocated;
	
	public List<DeploySpellButton> Buttons { get; private set; }

	/// <summary>
	/// Last value passed to SetMana; removals are applied relative to it rather than to the
	/// attacker state's mana, and GetDisplayedMana returns it.
	/// </summary>
	private int lastMana;
	private BattleDirectorStage previousStage;
	/// <summary>
	/// Cleared by ShuffleManaSlots; while it is set, the director reaching Started rebuilds the
	/// slots from the attacker's current mana.
	/// </summary>
	private bool needsToInitAtStart = true;

	public UILabel ManaAmount;
	
	/// <summary>
	/// Set by titan or mana-given changes; Update calls Populate on the next frame it runs.
	/// </summary>
	private bool invalidated;

	private TileWorld World;
	private WorldAttackerState attackerState;
	private BattleDirector director;
	
	private void Start()
	{
		Buttons = new List<DeploySpellButton>();
		
		World = TileWorld.Primary;
		attackerState = World.AttackerState;
		
		// OnDestroy removes these handlers, and it clears ManaDisplay only if it still points at
		// this bar.
		attackerState.TitanChanged += HandleTitanChanged;
		attackerState.ManaGivenChanged += HandleManaGivenChanged;
		attackerState.ManaAdded += HandleManaAdded;
		attackerState.ManaRemoved += HandleManaRemoved;
		attackerState.ManaDisplay = this;

		Populate();

		if (FlashOnManaAdd)
		{
			// When a different material is configured, the sprite's atlas is replaced by a new
			// instance before the material is assigned, so the change is made on that instance.
			if (FlashOnManaAddMaterial != null && FlashOnManaAddMaterial != FlashOnManaAdd.material)
			{
				FlashOnManaAdd.atlas = ResourceLoader.Instantiate(FlashOnManaAdd.atlas);
				FlashOnManaAdd.atlas.spriteMaterial = FlashOnManaAddMaterial;
			}
            
			FlashOnManaAdd.alpha = 0; // hide by default
		}
		
		if (ScaleOnManaAdd)
		{
			// Rest size that Update scales from and snaps back to.
			scaleOnManaAddNominal = new Vector2(ScaleOnManaAdd.width, ScaleOnManaAdd.height);
		}
		
		director = World.FindComponent<BattleDirector>();
		director.StageChanged += HandleStageChanged;
	}

	private void OnDestroy()
	{
		director = World.FindComponent<BattleDirector>();
		director.StageChanged -= HandleStageChanged;

		if (attackerState != null)
		{
			attackerState.TitanChanged -= HandleTitanChanged;
			attackerState.ManaGivenChanged -= HandleManaGivenChanged;
			attackerState.ManaAdded -= HandleManaAdded;
			attackerState.ManaRemoved -= HandleManaRemoved;

			// Leaves the slot alone if another display has already replaced this one.
			if (attackerState.ManaDisplay == (this))
			{
				attackerState.ManaDisplay = null;
			}
		}
	}

	private void HandleTitanChanged()
	{
		invalidated = true;
		// Update does not run on an inactive object, and only Populate can reactivate it, so an
		// inactive bar repopulates at once instead of waiting for the flag.
		if (gameObject.activeInHierarchy == false)
		{
			Populate();	
		}
	}
	
	private void HandleManaGivenChanged()
	{
		invalidated = true;
	}
	
	private void HandleStageChanged(BattleDirectorStage stage)
	{
		// When the battle starts, resets the displayed mana and rebuilds the slot particles,
		// unless ShuffleManaSlots has already run.
		if (needsToInitAtStart && stage == BattleDirectorStage.Started)
		{
			SetMana(attackerState.Mana, true);
		}
	}

	private void Populate()
	{
		invalidated = false;
		var titan = World.Setup.TitanGiven;
		var spells = titan != null ? titan.GetSpells(World.Setup.TitanLevel, World.Setup.TitanRarity) : null;
		var stolenSpells = World.AttackerState.stolenSpells;
		
		// Stolen spells replace the leading spells one for one, and any extra ones are prepended.
		// With 4 titan spells and 2 stolen, the list keeps 4 entries with the stolen two first;
		// with 1 titan spell and 3 stolen, it ends up with 3. Stolen spells are ignored when the
		// titan gives no list.
		if (spells != null && stolenSpells.Count > 0)
		{
			spells.RemoveRange(0, math.Min(stolenSpells.Count, spells.Count));
			spells.InsertRange(0, stolenSpells);	
		}
		
		// With no spells the whole bar is hidden, but the portrait and the mana label are still
		// set up below.
		if (spells != null && spells.Count > 0)
		{
			gameObject.SetActive(true);
			DrawSpells(spells);
			CollectManaSlots();
		}
		else
		{
			gameObject.SetActive(false);
		}

		BuildTitanPortrait();
		
		// Bootstraps the slots so the particle count matches the current mana after a rebuild.
		SetMana(attackerState.Mana, true);
	}

	public void BattleStarted()
	{
		// Slides the portrait 300 units right of its current local position over half a second,
		// then hides the portrait and its collider. The callback checks both again because either
		// may have been destroyed during the tween.
		if (TitanPortrait)
		{
			var tweenProps = new TweenParms();
			tweenProps.Ease(EaseType.EaseInCirc);
			tweenProps.Prop("localPosition", new Vector3(300, 0), true);
			tweenProps.OnComplete(delegate
				{
					if (TitanPortrait)
					{
						TitanPortrait.SetActive(false);
					}
					if (TitanPortraitCollision)
					{
						TitanPortraitCollision.SetActive(false);
					}
				});
			HOTween.To(TitanPortrait.transform, 0.5f, tweenProps);
		}
	}
	
	/// <summary>
	/// Titan the portrait was last built for; the portrait is only torn down and rebuilt when
	/// World.Setup.TitanGiven differs from it.
	/// </summary>
	TitanTemplate lastTitan;
	private void BuildTitanPortrait()
	{
		if (TitanPortrait)
		{
			var scoutable = GameFeatures.Instance.Battle_ScoutingShowTitan;
			GameObjectUtils.SetActiveIfExists(TitanPortraitCollision, scoutable);
			// When scouting is off, the collider and the portrait are hidden and lastTitan is left
			// unchanged.
			if (scoutable)
			{
				if (lastTitan != World.Setup.TitanGiven)
				{
					GameObjectUtils.DestroyChildren(TitanPortrait);
					TitanUtils.CreateFloatingPortrait(TitanPortrait, World.Setup.TitanGiven, -10);
					TitanUtils.FlipFloatingPortrait(TitanPortrait, TitanScale);
					lastTitan = World.Setup.TitanGiven;
				}
			}
			else
			{
				TitanPortrait.gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (World == null)
		{
			return;
		}
		
		if (invalidated)
		{
			Populate();
		}
		
		var stage = director.Stage;
		if (stage == BattleDirectorStage.Started && previousStage != BattleDirectorStage.Started)
		{
		}
		
		previousStage = stage;
		
		if (FlashOnManaAdd)
		{
			// Ballistic pulse: alpha moves by the velocity, and the velocity drops by gravity each
			// second. With ManaFlashImpulse 0.3, gravity 1 and 2 mana added, a velocity of 0.6
			// lifts alpha to a peak of 0.18 after 0.6 s and brings it back to 0 at 1.2 s, when the
			// else branch snaps both to rest.
			if (FlashOnManaAdd.alpha > 0 || manaFlashVelocity > 0)
			{
				FlashOnManaAdd.alpha += manaFlashVelocity * Time.deltaTime;
				manaFlashVelocity -= ManaFlashGravity * Time.deltaTime;
			}
			else
			{
				manaFlashVelocity = 0;
				FlashOnManaAdd.alpha = 0;
			}
		}
		
		if (ScaleOnManaAdd)
		{
			// Same pulse applied to a size multiplier around 1. Width and height are rounded from
			// the nominal size times the multiplier, and the multiplier resets to exactly 1 once
			// it has fallen back with no upward velocity.
			if (manaScale > 1 || manaScaleVelocity > 0)
			{
				manaScale += manaScaleVelocity * Time.deltaTime;
				ScaleOnManaAdd.width = Mathf.RoundToInt(scaleOnManaAddNominal.x * manaScale);
				ScaleOnManaAdd.height = Mathf.RoundToInt(scaleOnManaAddNominal.y * manaScale);
				manaScaleVelocity -= ManaAddScaleGravity * Time.deltaTime;
			}
			else
			{
				manaScale = 1;
				manaScaleVelocity = 0;
				ScaleOnManaAdd.width = Mathf.RoundToInt(scaleOnManaAddNominal.x);
				ScaleOnManaAdd.height = Mathf.RoundToInt(scaleOnManaAddNominal.y);
			}
		}
	}

	private void HandleManaRemoved(int manaRemoved)
	{
		// Subtracts from the displayed value, not from attackerState.Mana, and leaves the slot
		// particles untouched.
		SetMana(lastMana - manaRemoved, false);
	}

	private void HandleManaAdded(int mana, TileEntity giver)
	{
		// With a giver, a titan and battle effects enabled, the amount is handed to
		// HarvestManaOverlay together with this display instead of being counted here; otherwise
		// it is added at once.
		if (giver != null && attackerState.Setup.TitanGiven != null && GameFeatures.Instance.Display_BattleEffects)
		{
			HarvestManaOverlay.Create(giver, mana, this);
		}
		else
		{
			AddMana(mana);
		}
	}

	public void AddMana(int amount)
	{
		SetMana(lastMana + amount, false);
		
		if (FlashOnManaAdd != null)
		{
			// Impulses scale with the amount and add to any pulse still running, so 3 mana kicks
			// three times as hard as 1.
			manaFlashVelocity += ManaFlashImpulse * amount;
		}
		
		if (ScaleOnManaAdd)
		{
			manaScaleVelocity += ManaAddScaleImpulse * amount;
		}
	}

	private void SetMana(int currentMana, bool bootstrapSlots)
	{
		// The trigger hook fires only when the displayed value actually changes.
		bool shouldDisplayTutorial = lastMana != currentMana;
		lastMana = currentMana;
		ManaAmount.text = Lang.Tran("number-of-number",
			new Dictionary<string, string>() {
				{ "Numerator",   StringUtils.AddCommasToNumber(currentMana) },
				{ "Denominator", StringUtils.AddCommasToNumber(attackerState.MaxMana) },
			});
		
		if (shouldDisplayTutorial)
		{
			World.Triggers.HandleManaChangeEvent(currentMana);
		}
		foreach (var btn in Buttons)
		{
			btn.Refresh(currentMana);
		}

		if (bootstrapSlots)
		{
			CollectManaSlots();

			Logger.DebugCh("UI", "Mana Slots: " + manaSlots.Length);
		
			// Fill slots based on the amount of mana, delete extra
			int i = 0;
			// Slots 0 to currentMana-1 get a particle if they lack one, and each new one becomes
			// its slot's animator; all higher slots lose theirs. With 7 slots and 4 mana, slots
			// 0–3 are filled and 4–6 are cleared; mana above the slot count fills every slot.
			for (; i < currentMana && i < manaSlots.Length; ++i)
			{
				var manaSlot = manaSlots[i];
				if (!manaSlot.ManaElement && ManaParticlePrefab)
				{
					var go = ResourceLoader.Instantiate(ManaParticlePrefab);
					manaSlot.ConnectManaElement(NGUITools.AddMissingComponent<ManaElement>(go));
					manaSlot.SetAsAnimator();
				}
			}
			for (; i < manaSlots.Length; ++i)
			{
				manaSlots[i].DestroyManaElement();
			}
		}
	}

	/// <summary>
	/// Find the first mana slot, starting from the top, that has no mana element 
	/// </summary>
	public ManaSlot FindFreeManaSlot()
	{
		// First free slot in manaSlots order (ascending world y); null when every slot is
		// occupied.
		return manaSlots.FirstOrDefault(delegate (ManaSlot ms) { return ms.ManaElement == null; });
	}
	
	/// <summary>
	/// Finds a mana slot with a mana element that isn't in the hand yet, if such exists 
	/// </summary>
	public ManaSlot FindAvailableManaSlot()
	{
		// Skips empty slots and elements flagged InHand; null if no slot qualifies.
		return manaSlots.FirstOrDefault(delegate(ManaSlot ms) { return ms.ManaElement != null && !ms.ManaElement.InHand; });
	}

	/// <summary>
	/// Rearranges mana elements such the a full bar has all the elements going from top down, with no holes between
	/// </summary>
	public void ShuffleManaSlots()
	{
		// go through all slots, starting from the top.
		// if we find an empty slot (no mana element) then
		// go lower bar by bar and move (reconnect) to the empty slot (don't move the element itself, since we do that in the next step)

		needsToInitAtStart = false;
		
		// Write index for compaction: elements are pulled toward index 0 in their existing order,
		// so [A, -, B, -, C] becomes [A, B, C, -, -] and this ends at 3.
		int firstEmptySlot = 0;
		for (var i = 0; i < manaSlots.Length; ++i)
		{
			var slot = manaSlots[i];
			var manaElement = slot.ManaElement;
			if (manaElement)
			{
				if (i != firstEmptySlot)
				{
					// An element keeps its animator role if it was animating for its old slot or
					// for no slot.
					bool animatorSlot = manaElement.IsManaAnimator(slot)
						|| manaElement.IsManaAnimator(null);
					slot.DisconnectManaElement();
					var emptySlot = manaSlots[firstEmptySlot];
					emptySlot.ConnectManaElement(manaElement);
					if (animatorSlot)
					{
						emptySlot.SetAsAnimator();
					}
				}
				firstEmptySlot++;
			}
		}
		
		// Slots past the compacted run are only checked and logged; nothing is changed there.
		for (; firstEmptySlot < manaSlots.Length; ++firstEmptySlot)
		{
			if (manaSlots[firstEmptySlot].ManaElement)
			{
				Logger.Debug("Slot " + firstEmptySlot + " shouldn't have an element, but it has ", manaSlots[firstEmptySlot].ManaElement);
			}
		}
	}

	private void CollectManaSlots()
	{
		// Includes inactive children, and the filter drops destroyed components through Unity's
		// object truth test.
		manaSlots = System.Array.FindAll(gameObject.GetComponentsInChildren<ManaSlot>(true), delegate(ManaSlot ms) { return ms; });
		
		// Sorting by the sign of the y difference puts the lowest slot at index 0; the slots are
		// then renamed by index.
		System.Array.Sort(manaSlots, delegate(ManaSlot a, ManaSlot b) { return  math.Sign(a.transform.position.y - b.transform.position.y);});

		for (int i = 0; i < manaSlots.Length; ++i)
		{
			manaSlots[i].name = "Mana slot " + i;
		}
	}

	private void DrawSpells(List<Spell> spells)
	{
		// The bar's old buttons are destroyed and the sort runs on a copy, so the caller's list
		// keeps its order.
		GameObjectUtils.DestroyChildren(DynamicElements);
		spells = new List<Spell>(spells);
		spells.Sort(delegate(Spell a, Spell b) { return a.Template.mana - b.Template.mana; });
		
		// draw from bottom left
		var pos = - ButtonPrefab.HigherTopHeight;
		var offset = 0f;
		float furthestLeftButonOffset = 0f;
		
		int prevSpellCost = 0;
		
		int spellsCount = spells.Count;
		Buttons = new List<DeploySpellButton>();
		for (int i = 0; i < spellsCount; ++i)
		{
			var spell = spells[i];
			// increase the position if we're dealing with the new spell
			if (spell.Template.mana > prevSpellCost || prevSpellCost == 0)
			{
				float heightDifference = ButtonPrefab.LowerTopHeight + ButtonPrefab.BottomHeight + ButtonPrefab.HigherTopHeight;
				heightDifference = heightDifference / 5 * (spell.Template.mana - prevSpellCost);
				
				pos += heightDifference;
				prevSpellCost = spell.Template.mana;
				offset = 0;
			}
			else // lower cost or equal than the previous, let's place it horizontally 
			{
				offset -= ButtonPrefab.LowerTopHeight + ButtonPrefab.BottomHeight + ButtonPrefab.HigherTopHeight;
				// Only buttons placed beside a 5-cost spell are tracked, and the change-titan
				// button is later shifted left by the furthest of them.
				if (prevSpellCost == 5 && offset < furthestLeftButonOffset)
				{
					furthestLeftButonOffset = offset;
				}
			}
			
			Logger.DebugCh("UI", "Spell Index: " + i + " at position: " + new Vector2(offset, pos));
			// instantiate it
			var ch = NGUITools.AddChild(DynamicElements, ButtonPrefab.gameObject);
			ch.transform.localPosition = new Vector3(offset, pos);
			var deployButton = ch.GetComponent<DeploySpellButton>();
			// Each button gets its index in the sorted list, and its presses are routed to
			// ButtonPressed.
			deployButton.SetSpell(World, spell, i);
			deployButton.OnPress = OnDeployButtonPress;
			Buttons.Add(deployButton);
		}
		
		if (changeTitanButton != null)
		{
			var tpos = changeTitanButton.transform.localPosition;
			tpos.x += furthestLeftButonOffset;
			changeTitanButton.transform.localPosition = tpos;
		}
	}

	private void OnDeployButtonPress(BattleDeployButton btn, bool pressed)
	{
		if (ButtonPressed != null)
		{	
			ButtonPressed(btn, pressed);
		}
	}

	#region implemented abstract members of ManaDisplay

	public int GetDisplayedMana ()
	{
		return lastMana;
	}

	public bool IsAlive ()
	{
		// Unity's overloaded equality makes this false once the component has been destroyed, even
		// though the reference is non-null.
		return this != null;
	}
	#endregion
}
