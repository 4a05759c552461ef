/*
 * Keeps a world-wide list of effects, each registered under an entity id, and casts them onto
 * every building whose tags match. An empty tag list matches all buildings. Effects are applied on
 * each Tick, but only once InitialEntitiesPopulated has run. Invalidation is deferred: a request
 * is only a flag, and the next Apply strips the buffs it cast and recasts them. Removing by entity
 * id is the exception and strips that entity's buffs at once.
 */
using com.torvinex.wolf.config;

using System.Collections.Generic;
using System.Linq;

public class GlobalBuildingEffects : TileWorldComponent
{
	class Effect
	{
		public int id;
		public EffectTemplate effect;
		public string[] targetTags;

		public bool applied;
		public bool requestInvalidate;

		/// <summary>
		/// Every entity effect cast for this entry, kept so that Invalidate can remove each one
		/// from its own entity.
		/// </summary>
		public readonly List<EntityEffect> appliedList = new List<EntityEffect>();

		public Effect( int entityId, EffectTemplate eff, string[] tags )
		{
			id = entityId;
			effect = eff;
			targetTags = tags;

			applied = false;
			requestInvalidate = false;
		}

		/// <summary>
		/// Resets to unapplied, so the next Apply casts the effect again on the buildings that
		/// match at that time.
		/// </summary>
		public void Invalidate()
		{
			foreach ( EntityEffect eff in appliedList )
			{
				if ( eff != null && eff.Entity != null && eff.Entity.Effects != null )
				{
					eff.Entity.Effects.RemoveEffect( eff );
				}
			}

			appliedList.Clear();

			applied = false;
		}

		public void RequestInvalidate()
		{
			requestInvalidate = true;
		}

		public void ProcessInvalidateRequest()
		{
			if ( requestInvalidate )
			{
				Invalidate();

				requestInvalidate = false;
			}
		}
	}

	bool initialised = false;

	List<Effect> effects = new List<Effect>();

	public void AddEffect( int id, EffectTemplate effect, string[] targetTags )
	{
		effects.Add( new Effect( id, effect, targetTags ) );
	}

	public void RemoveAllByEntityId( int id )
	{
		// Entries are invalidated before they leave the list, because once removed nothing else
		// would strip the buffs they cast.
		var discard = effects.FindAll( x => x.id == id );

		foreach ( Effect toDiscard in discard )
		{
			toDiscard.Invalidate();
		}

		effects.RemoveAll( x => x.id == id );
	}

	public void InvalidateTagged()
	{
		// Only effects that target specific tags need recasting when buildings' tags change;
		// untagged effects already cover every building.
		List<Effect> toInvalidate = effects.FindAll( x => x.targetTags.Length > 0 );

		foreach ( Effect tag in toInvalidate )
		{
			tag.RequestInvalidate() ;
		}
	}

	public void InvalidateAll()
	{
		foreach ( Effect tag in effects )
		{
			tag.RequestInvalidate() ;
		}
	}

	/// <summary>
	/// Gathers the effects a building of this template would receive, whether or not they are
	/// applied yet. For example, template tags {"wall","defence"} and target tags {"defence"}
	/// intersect, so that effect is included.
	/// </summary>
	public List<EffectTemplate> GetActiveEffectsForTemplate( EntityTemplate entityTemplate )
	{
		List<EffectTemplate> results = new List<EffectTemplate>() ;

		string[] entityTags = entityTemplate.tags ;

		foreach ( Effect eff in effects )
		{
			if ( eff.targetTags.Length <= 0 || entityTags.Intersect( eff.targetTags ).Count() > 0 )
			{
				results.Add( eff.effect ) ;
			}
		}

		return results ;
	}

	#region TileWorldComponent implementation

	public override void Tick( float deltaTime ) {

		Apply() ;

	}

	/// <summary>
	/// Pending invalidations run first, so an invalidated effect counts as unapplied in the same
	/// pass and is recast right away.
	/// </summary>
	void Apply()
	{
		if ( initialised )
		{
			foreach ( Effect eff in effects )
			{
				eff.ProcessInvalidateRequest() ;
			}

			var unappliedEffects = effects.FindAll( x => !x.applied ) ;

			if ( unappliedEffects.Count > 0 )
			{
				World.Entities.ForEachBuilding( ( EntityBuilding building ) => {

					// One self cast per building is shared by every effect cast on it.
					CastData cast = CastData.CreateSelfCast( building.Entity ) ;

					foreach ( Effect eff in unappliedEffects )
					{
						if ( eff.targetTags.Length <= 0 || building.Entity.HasAnyTag( eff.targetTags ) )
						{
							var buffAppliedList = World.EffectsCaster.AddAndReturnList( cast, eff.effect ) ;
							// The applied list only grows until Invalidate clears it.
							eff.appliedList.AddRange( buffAppliedList ) ;
						}
					}

					return true;
				});

				// The flags are set after the whole pass, so a building added later gets no copy
				// of an applied effect until that effect is invalidated.
				foreach ( Effect eff in unappliedEffects )
				{
					eff.applied = true;
				}
			}
		}
	}

	public override void InitialEntitiesPopulated() {
		base.InitialEntitiesPopulated();

		// The flag comes before Apply because Apply does nothing while it is false.
		initialised = true;

		Apply();
	}

	#endregion
}
