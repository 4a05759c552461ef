/*
 * Builds and queues requests that change what is set on buildings: a statue, or the titan on a
 * building's titan junction. Both factory methods change the local entities first, wrap one
 * transfer object per affected building in a command and enqueue it. Execute later copies that
 * list into a fresh change-building request.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms
{
	class ChangeBuildingCommand : WolfServiceCommand {
		
		public List<ChangeBuildingTO> buildings;

		public ChangeBuildingCommand() {}	// for reflection

		public static ChangeBuildingCommand ChangeStatue(EntityBuilding statueBuilding, Statue statue) {
			List<ChangeBuildingTO> changeBuildings = new List<ChangeBuildingTO>() {
				new ChangeBuildingTO {
					buildingId = statueBuilding.Entity.Id,
					statueId = statue.id
				}
			};

			var command = new ChangeBuildingCommand {
				buildings = changeBuildings
			};

			Session.Instance.Network.Enqueue(command);

			return command;
		}

		public static ChangeBuildingCommand ChangeTitan(EntityBuilding titanBuilding, TitanTemplate titan, bool checkForConflict = true) {
			EntityTitanJunction titanJunction = titanBuilding.Entity.TitanJunction;
			if (titanJunction == null) {
				return null; // nothing to change because there's no junction
			}

			if (titanJunction.Titan == titan) {
				return null; // titan is already selected for this junction
			}

			var changedBuildings = new List<EntityBuilding> { titanBuilding };
			TitanTemplate oldTitan = titanJunction.Titan;

			// Find if there's another building with the same titan selected
			// i.e. Only one junction of any type can have a titan selected.
			if (titan != null && checkForConflict) {
				// The scan swaps titans. A junction that already holds the chosen titan receives
				// this junction's old titan, which may be null, and its building is added to the
				// changed list. The callback returns false on the first match and true otherwise.
				titanBuilding.World.Entities.ForEachTargetableBuilding((other) => {
					if (other.Entity.TitanJunction != null && other != titanBuilding) {
						EntityTitanJunction otherJunction = other.Entity.TitanJunction;
						if (otherJunction.Titan != null && otherJunction.Titan.id == titan.id) {
							otherJunction.SetTitan(oldTitan);
							changedBuildings.Add(other);
							return false;
						}
					}
					return true;
				});
			}

			titanJunction.SetTitan(titan);

			// Each changed building becomes one entry, and a building with no junction or no titan
			// is sent with "-" as its titan id. Example: if A holds X and B holds Y, choosing Y
			// for A yields the entries A:Y and B:X.
			List<ChangeBuildingTO> changeBuildings = changedBuildings.ConvertAll(
				new Converter<EntityBuilding, ChangeBuildingTO>(delegate(EntityBuilding building) {
					EntityTitanJunction junction = building.Entity.FindComponent<EntityTitanJunction>();
					return new ChangeBuildingTO {
						buildingId = building.Entity.Id, 
						titanId = junction == null || junction.Titan == null ? "-" : junction.Titan.id
					};
				}));

			var command = new ChangeBuildingCommand {
				buildings = changeBuildings
			};
			Session.Instance.Network.Enqueue(command);
			return command;
		}
		
		protected override void Execute(WolfServiceReq req){
			req.changeBuilding = new ReqChangeBuilding();
			ArrayUtils.AddToArray(ref req.changeBuilding.buildingsToChange, buildings);
		}
	}
}
