/*
 * Binds a TileEntity to its scene presence. The Start coroutine destroys the view if the entity is
 * already removed. Otherwise it picks a model (a daily-campaign wall replacement, or a factory
 * model once the factory is ready), places it, and populates view components on the model or on
 * this object. Each component is then initialized with this view and the entity. Removal destroys
 * the view only if every component is removable, a kill notifies the components, and OnDestroy
 * releases them, unsubscribes and releases the model. SetEntity must run before Start for anything
 * to be set up.
 */
using System.Collections;
using com.torvinex.wolf.config;
using UnityEngine;

	public class EntityView : MonoBehaviour {
		Model model;
		ViewComponent[] viewComponents;
		
		public TileEntity Entity { get; private set; }

		public void SetEntity(TileEntity entity) {
			this.Entity = entity;
		}

		IEnumerator Start()
		{
			// Without an entity or a current WorldView, nothing is built and no component gets
			// OnInit.
			if(Entity != null && WorldView.Current)
			{
				if(Entity.IsRemoved) 
				{
					Destroy(gameObject);
					yield break;
				}
				
				Entity.Removed += HandleRemoved;

				model = SpawnReplacementModel();
				
				if (model == null) {
					if (Entity.Template.prefab != null && EntityModelFactory.Instance) {
						// Waits one frame at a time until the factory is ready.
						while (!EntityModelFactory.Instance.IsReady) {
							yield return null;
						}

						// normal model loading, from the prefab defined in entity template
						model = EntityModelFactory.Instance.GetModelForEntity(Entity);
					}
				}

				if (model) {
					// Only parentless models are moved under the entities holder. Replacement
					// models stay under the factory transform.
					if (model.transform.parent == null) {
						model.transform.parent = WorldView.Current.EntitiesHolder;
					}
					model.transform.position = Entity.ViewPosition;

					// Components live on the model when there is one, otherwise on this object.
					// ModelGameObject follows the same rule.
					Entity.PopulateViewComponents(model.gameObject);
					viewComponents = model.GetComponents<ViewComponent>();
				}
				else {
					Entity.PopulateViewComponents(gameObject);
					viewComponents = gameObject.GetComponents<ViewComponent>();
				}
				
				for (int i = 0, l = viewComponents.Length; i < l; i++) {
					var v = viewComponents[i];
					v.ParentView = this;
					v.Entity = Entity;
					v.OnInit();
				}

				Entity.Status.Killed += OnKilled;
			}
		}
		
		void HandleRemoved(TileEntity obj) {
			if (viewComponents != null) {
				// A destroyed component, or one that is not removable, keeps the view alive.
				// Nothing here tries again later.
				if (System.Array.TrueForAll(viewComponents, delegate(ViewComponent a) {
				                                              return a && a.Removable;
				                                              })) {
					Destroy(gameObject);
				}
			}
		}
		
		void OnKilled(EntityStatus Status) {
			Sound.PostPrefixed(Entity.Template.soundKey, "_death");

			if (viewComponents != null) {
				foreach (var component in viewComponents) {
					if (component != null) {
						component.OnKilled();
					}
				}
			}
		}
		
		/// <summary>
		/// Every surviving component is released before the entity events are unhooked.
		/// </summary>
		void OnDestroy() {
			if (viewComponents != null) {
				foreach (var component in viewComponents) {
					if (component != null) {
						component.OnRelease();
					}
				}
			}

			if (Entity != null) {
				Entity.Removed -= HandleRemoved;
				Entity.Status.Killed -= OnKilled;
			}
			
			// if model is displayed, release resources linked to model - like animator and external ent. used meshes !important.
			if (model != null) {
				model.Release();
			}
		}


		public GameObject ModelGameObject {
			get {
				if (model) return model.gameObject;
				return gameObject;
			}
		}
		
		Model SpawnReplacementModel()
		{
			DailyCampaign dailyCampaignOverride = null;
			// Replays take the campaign from the result's id, and live daily-campaign PvP battles
			// take it from the day index. Only entities with an EntityLargeWall component get the
			// override wall.
			if(Entity.World.Setup is ReplayWorldSetup){
				ReplayWorldSetup rws = (ReplayWorldSetup) Entity.World.Setup;
				if(!string.IsNullOrEmpty(rws.resultTo.dailyCampaignId)){
					dailyCampaignOverride = Config.Shared.GetDailyCampaignById(rws.resultTo.dailyCampaignId);
				}
			}
			else if(Entity.World.Setup.GetBattleType() == BattleType.BTDailyCampaign && Entity.World.Setup is PVPWorldSetup){
				var pvp = (PVPWorldSetup) Entity.World.Setup;
				dailyCampaignOverride = DailyCampaignUtils.GetDailyCampaignForDayIndex(pvp.DailyCampaignDayIndex);
			}
			
			if(dailyCampaignOverride != null && dailyCampaignOverride.overrideWall != null && Entity.FindComponent<EntityLargeWall>() != null) {
				var obj = ResourceLoader.Instance.Load(dailyCampaignOverride.overrideWall) as GameObject;
				if (obj != null) {
					// Spawned at the entity's view position with the prefab's rotation, and given
					// a Model so it is handled like a factory model.
					var go = (GameObject)Instantiate(obj, Entity.ViewPosition, obj.transform.rotation);
					go.transform.parent = EntityModelFactory.Instance.transform;
				
					var model = go.AddComponent<Model>();

					return model;
				}
			}

			return null;
		}
	}
