/*
 * Models one entity in the tile world as an id, a template, an owner and an ordered list of
 * components. The constructor adds position, status, abilities and effects components. SetParent
 * attaches the entity to a world once and passes that on to every component. Each Tick updates the
 * components in order and then runs coroutine-like tasks until they finish. Removal has two steps:
 * Remove flags the entity and casts its on-destroy abilities, and OnRemoved notifies components,
 * the owner and Removed listeners.
 */
using com.torvinex.wolf.config;

using System;
using System.Collections.Generic;

using UnityEngine;

public class TileEntity
{
	public int CommandInputId = 0;

	// Properties
	public readonly EntityTemplate Template;

	public readonly EntityOwner Owner;
	/// <summary>
	/// Starts equal to Owner; unlike Owner it can be reassigned.
	/// </summary>
	public EntityOwner AssumedOwner;

	public TileEntity ParentEntity;

	public CastModifier CastingModifier;

	public bool ViewRepresentable = true;

	public bool DebugSelected;

	// Helper variables
	private EntitySelectable _selectable;
	private EntityBuilding _building;

	public readonly List<EntityComponent> Components = new List<EntityComponent>();

	private readonly List<TileTask> tasks = new List<TileTask>();
	/// <summary>
	/// Lets Tick skip the task loop while the task list is empty; StartTask sets it and Tick clears
	/// it.
	/// </summary>
	private bool hasTasks = false;

    /// <summary>
    /// Per-entity copy of the template tags, null until AddTag or RemoveTag first runs.
    /// </summary>
    private string[] _tags;

	public TileEntity( EntityTemplate template, EntityOwner owner, int id )
	{
		if ( template == null )
		{
			throw new Exception( "TileEntity constructed with null EntityTemplate." );
		}

		if ( owner == null )
		{
			throw new Exception( "TileEntity constructed with null EntityOwner." );
		}

		this.Id = id;
		this.Template = template;
		this.AssumedOwner = this.Owner = owner;

		Position = new EntityPosition();
		Status = new EntityStatus( template );
		Effects = new EntityEffects();
		Abilities = new EntityAbilities();

		// Components are added in this order, which fixes the order in which they are ticked,
		// parented and notified.
		AddComponent( Position );
		AddComponent( Status );
		AddComponent( Abilities );
		AddComponent( Effects );
	}

	public event Action<TileEntity> Removed;

	public uint Uid
	{
		get
		{
			// Negative ids map to 0, so Id -5 gives Uid 0.
			return ( uint )( Id >= 0 ? Id : 0 );
		}
	}

	public int Id
	{
		get;
		private set;
	}

	public BuildingTemplate TemplateAsBuilding
	{
		get
		{
			return Template as BuildingTemplate;
		}
	}

	public TroopTemplate TemplateAsTroop
	{
		get
		{
			return Template as TroopTemplate;
		}
	}

	public BannerTemplate TemplateAsBanner
	{
		get
		{
			return Template as BannerTemplate;
		}
	}

    public BannerTemplate Banner
    {
        get;
        set;
    }

    public EntityTitanJunction TitanJunction
	{
		get;
		set;
	}

	public EntityStatuePlinth StatuePlinth
	{
		get;
		set;
	}


	public EntityMithrilUpgradeData Mithril
	{
		get;
		set;
	}

	public TileWorld World
	{
		get;
		private set;
	}

	public TileMap Tiles
	{
		get { return World.Tiles; }
	}

	public AbilityCaster Caster
	{
		get { return World.AbilitiesCaster; }
	}

	public EffectsFactory EffectsCaster
	{
		get { return World.EffectsCaster; }
	}

	public EntityPosition Position
	{
		get;
		private set;
	}

	public EntityStatus Status
	{
		get;
		private set;
	}

	public EntityEffects Effects
	{
		get;
		private set;
	}

	public EntityAbilities Abilities
	{
		get;
		private set;
	}

	public EntityNavigation Navigation
	{
		get;
		private set;
	}

	public TileEntity TargetEntity
	{
		get
		{
			EntityNavigation entityNavigation = Navigation;
			return entityNavigation == null ? null : entityNavigation.TargetEntity;
		}
	}

	public Vector3 CenterPosition
	{
		get { return Position.Center; }
	}

	public Vector3 ViewPosition
	{
		get { return TileViewUtils.ModelToView( Position.Center ); }
	}

	public Vector3 ProjectedViewPosition
	{
		get
		{
			return Navigation.GetProjectedViewPosition();
		}
	}

	public bool IsRemoved
	{
		get; private set;
	}

	public bool Targetable
	{
		get
		{
			return !IsRemoved && Status.TargetableHealth > 0;
		}
	}

	public EntitySelectable Selectable
	{
		get
		{
			// A null result is not cached, so the search runs again on each access until the
			// component exists.
			if ( _selectable == null )
			{
				_selectable = FindComponent<EntitySelectable>();
			}

			return _selectable;
		}
	}

	public EntityBuilding Building
	{
		get
		{
			if ( _building == null )
			{
				_building = FindComponent<EntityBuilding>();
			}

			return _building;
		}
	}

	public void SetParent( TileWorld world )
	{
		// An entity can be attached to only one world, and only once.
		if ( World != null )
		{
			throw new Exception( "TileEntity already has parent." );
		}

		World = world;

		// Notify components
		for ( int i = Components.Count, len = i; i > 0; i-- )
		{
			Components[ len - i ].SetParent( this );
		}

		Owner.OnOwnedEntityAdded( this );
	}

	public void Tick( float deltaTime )
	{
        // Notify all components.

        for ( int i = 0, c = Components.Count; i < c; ++i )
		{
			Components[ i ].Tick( deltaTime );
		}

		// Tasks trick
		if ( hasTasks )
		{
			// Iterating backwards lets RemoveAt drop a task that finished (its Tick returned true)
			// without skipping the next one.
			for ( int i = tasks.Count - 1; i >= 0; i-- )
			{
				if ( tasks[ i ].Tick() )
				{
					tasks.RemoveAt( i );
				}
			}

			hasTasks = tasks.Count > 0;
		}
	}

	public void AddComponent( EntityComponent component )
	{
		Components.Add( component );

		// Register some special components.
		if ( component is EntityNavigation )
		{
			// An entity holds one navigation component. The new one is already in Components, the
			// old one is told it is removed and taken out, and tasks whose Parent is the old
			// component are dropped.
			if ( Navigation != null )
			{
				TileLogger.Log( this, () =>
				{
					return "Replaced previous navigation " + Navigation + " with " + component;
				} );

                Navigation.OnRemoved();

                Components.Remove( Navigation );

				tasks.RemoveAll( t => t.Parent == Navigation );
			}

			Navigation = component as EntityNavigation;
		}

		if ( component is EntityTitanJunction )
		{
			TitanJunction = component as EntityTitanJunction;
		}

		if ( component is EntityStatuePlinth )
		{
			StatuePlinth = component as EntityStatuePlinth;
		}

        // The mithril component is only registered when the mithril feature resolves to true; the
        // default is false.
        if ( ConfigUtils.Resolve( Config.Features.mithril, false ) && component is EntityMithrilUpgradeData )
		{
			Mithril = component as EntityMithrilUpgradeData;
		}

		// Components added before SetParent are parented there, so only components added after it
		// are parented here.
		if ( World != null )
		{
			component.SetParent( this ); // Fixes addition of components after the parent entity was set (e.g. after survey)
		}
	}

	public T FindComponent<T>() where T : EntityComponent
	{
		// Searches in insertion order and returns the first component of type T, or null.
		for ( int i = Components.Count, len = i; i > 0; i-- )
		{
			EntityComponent component = Components[ len - i ];

			if ( component is T )
			{
				return ( T )component;
			}
		}

		return default( T );
	}

	public bool Matches( BuildingSelector selector )
	{
		if ( Building == null )
		{
			return false;
		}

		int effectiveLevel = Building.EffectiveLevel;

		// A null selector matches any building that is not a placeholder and not removed. Each
		// selector field narrows the match. Comparisons such as underConstruction parse as (field
		// == True) == state, so True requires the state and False requires its absence. The level
		// range is inclusive, and the tag is looked up in Template.tags, not in tags added with
		// AddTag.
		return Selectable.Placeholder == false && IsRemoved == false && ( selector == null || (
			( selector.upgradePath == null || selector.upgradePath_id == TemplateAsBuilding.upgradePath_id ) &&
			( selector.underConstruction == BooleanOrDontCare.DontCare || selector.underConstruction == BooleanOrDontCare.True == Building.WorkInProgress ) &&
			( selector.readyToFinish == BooleanOrDontCare.DontCare || selector.readyToFinish == BooleanOrDontCare.True == Building.CanFinishWork() ) &&
			( selector.levelRange == null || effectiveLevel >= selector.levelRange.min && effectiveLevel <= selector.levelRange.max ) &&
			( string.IsNullOrEmpty( selector.tag ) || Array.IndexOf( Template.tags, selector.tag ) >= 0 ) ) ) ;
	}

	public bool Matches( EntitySelector selector )
	{
		// A null selector matches every entity. Otherwise the first non-empty field among
		// entityId, templateId and building decides the result, and a selector with none of them
		// set matches nothing.
		if ( selector != null )
		{
			if ( !string.IsNullOrEmpty( selector.entityId ) )
			{
				return selector.entityId == Id.ToString();
			}

			if ( !string.IsNullOrEmpty( selector.templateId ) )
			{
				return selector.templateId == ConfigUtils.GetId( Template );
			}

			if ( selector.building != null )
			{
				return Matches( selector.building );
			}

			return false;
		}

		return true;
	}

	public void PopulateViewComponents( GameObject go )
	{
		for ( int i = Components.Count, len = i; i > 0; i-- )
		{
			Components[ len - i ].PopulateViewComponents( go );
		}
	}

	public void PopulateFromLayoutTO( LayoutEntity to )
	{
		// The id is set before components read the layout, so they can see the new Id.
		Id = ( int )to.id;

		Components.ForEach( c => c.PopulateFromLayoutTO( to ) );
	}

	public bool CanPopulateLayoutTO()
	{
		return !IsRemoved && Building != null && Building.PlacementParent == null;
	}

	public void PopulateToLayoutTO( LayoutEntity to )
	{
		to.id = Uid;
		to.owner = Owner.PlayerInfo.Index;

		// Templates that are neither troop nor building leave type and entityId unchanged.
		if ( Template as TroopTemplate != null )
		{
			to.type = LayoutEntityType.Troop;
			to.entityId = ( Template as TroopTemplate ).id;
		}
		else if ( Template as BuildingTemplate != null )
		{
			to.type = LayoutEntityType.Building;
			to.entityId = ( Template as BuildingTemplate ).id;
		}
		
		Components.ForEach( c => c.PopulateToLayoutTO( to ) );
	}

	public void Remove()
	{
		// The flag makes repeat calls do nothing, so on-destroy abilities are cast once; this does
		// not take the entity out of the world list.
		if ( !IsRemoved )
		{
			IsRemoved = true;

			if ( Template.abilitiesOnDestroy.Length > 0 )
			{
				foreach ( AbilityTemplate ability in Template.abilitiesOnDestroy )
				{
					Abilities.CastCustomAbilityImmediately( ability, CastData.CreateSelfCast( this ) );
				}
			}
		}
	}

	public void OnRemoved()
	{
        // Notify components.

        for ( int i = Components.Count, len = i; i > 0; i-- )
		{
			Components[ len - i ].OnRemoved();
		}

		Owner.OnOwnedEntityRemoved( this );

		if ( Removed != null )
		{
			Removed.Invoke( this );
		}
	}

	public void RemoveImmediately()
	{
		if ( !IsRemoved )
		{
			Remove();

			// Detaching is only done outside the engine's tick. On the other branch Remove has
			// already run, so the entity is flagged as removed but stays in the world list.
			if ( World.WithinEngine == false )
			{
				World.Entities.Entities.Remove( this );

				OnRemoved();
			}
			else
			{
				Logger.ErrorCh( "tileworld", 20, "You can not use entity.RemoveImmediately from within Tick()." );
			}
		}
	}

	public void TryCommand( EntityCommandData commandData )
	{
		// Both components and status effects can receive commands; each one whose CommandTag
		// equals the data's Tag handles it, and more than one can match.
		int count = Components.Count;

		for ( int i = 0; i < count; i++ )
		{
			if ( Components[ i ] is CommandableEntity )
			{
				CommandableEntity com = ( Components[ i ] as CommandableEntity );
				if ( com.CommandTag == commandData.Tag )
				{
					com.OnReceivedCommand( commandData );
				}
			}
		}

		List<EntityEffect> effects = this.Status.Effects.List;

		count = effects.Count;

		for ( int i = 0; i < count; i++ )
		{
			if ( effects[ i ] is CommandableEntity )
			{
				CommandableEntity com = ( effects[ i ] as CommandableEntity );
				if ( com.CommandTag == commandData.Tag )
				{
					com.OnReceivedCommand( commandData );
				}
			}
		}
	}
	
	public TileTask StartTask( System.Collections.IEnumerator enumerator, EntityComponent source )
	{
		TileTask result = new TileTask( this, enumerator, source );

		tasks.Add( result );

		hasTasks = true;

		return result;
	}

    public string[] Tags
    {
        get
        {
            // Until local tags exist, this returns the template's shared array itself.
            return _tags == null ? Template.tags : _tags;
        }
    }

    public void AddTag( string tag )
    {
        InitLocalTags();

        ArrayUtils.AddToArray( ref _tags, tag );
    }

    public void RemoveTag( string tag )
    {
        InitLocalTags();

        ArrayUtils.RemoveFromArray( ref _tags, tag );
    }

    public bool HasAnyOptionalTag( string[] optionaltags )
    {
        // No tags given means there is no constraint: a null or empty list gives true, unlike
        // HasAnyTag, which gives false for null.
        if ( optionaltags == null || optionaltags.Length == 0 )
        {
            return true;
        }

        return HasAnyTag( optionaltags );
    }

    public bool HasAnyTag( string[] anyTags )
    {
        if ( anyTags == null )
        {
            return false;
        }

        string[] _tags = Tags;

        for ( int i = _tags.Length - 1 ; i >= 0 ; i-- )
        {
            if ( Array.IndexOf( anyTags, _tags[i] ) >= 0 )
            {
                return true;
            }
        }

        return false;
    }

    private void InitLocalTags()
    {
        // Copies the template tags on first change, so adding or removing a tag does not alter the
        // template shared by other entities.
        if ( this._tags == null )
        {
            int n = Template.tags.Length;

            this._tags = new string[n];

            Array.Copy( Template.tags, this._tags, n );
        }
    }

	public override string ToString() {
		if ( Position != null )
		{
			Vector3 pos = Position.Center;

			// When z is 0 only x and y are printed with one decimal, so position (3, 4.5, 0) shows
			// as "3.0,4.5"; the hash code tells apart objects with the same id.
			return string.Format( "[{0}:{1} @ {2} 0x{3:X}]",
					ConfigUtils.GetId( Template ),
					Id,
					pos.z == 0 ? string.Format( "{0},{1}", pos.x.ToString( "0.0" ), pos.y.ToString( "0.0" ) ) : pos.ToString(),
					GetHashCode () ) ;
		}

		return base.ToString();
	}

	public MithrilUpgradeDataLevel GetMithrilUpgradeLevelData()
	{
		if ( Mithril == null )
		{
			return null;
		}

		// Level is 1-based: Level 1 reads levels[0], and levels outside 1 to the length of levels
		// give null.
		if ( Mithril.Level <= 0 )
		{
			return null;
		}

		if ( Mithril.Level > Mithril.Data.levels.Length )
		{
			return null;
		}

		return Mithril.Data.levels[Mithril.Level -1];
	}


}
