/*
 * When the charge is attached, SetParent collects the placed buildings in a one-tile band around
 * the footprint and applies every effect of the charge to each of them. It records each resulting
 * effect so that OnRemoved can take them back off. The neighbour set is taken once, at SetParent.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.client
{
    /// <summary>
    /// A building charge that gives its effects to the buildings touching this one (those with
    /// the charge's tags, if any) for as long as the charge lasts.
    /// </summary>
    public class BuildingAdjacentEffectCharge : EntityBuildingCharge
    {
        private readonly BuildingChargeAdjacentEffect adjacent;
        /// <summary>
        /// Every effect added by SetParent, kept so OnRemoved removes exactly those.
        /// </summary>
        private readonly List<EntityEffect> applied = new List<EntityEffect>();

        public BuildingAdjacentEffectCharge(BuildingChargeAdjacentEffect charge) : base(charge)
        {
            adjacent = charge;
        }

        public override void SetParent(TileEntity parent)
        {
            base.SetParent(parent);
            TilePosition tile = Position.Tile;
            // A set, so a neighbour touching along several tiles gets the effects only once.
            HashSet<TileEntity> neighbours = new HashSet<TileEntity>();
            // The area runs from one tile before the footprint to x + TileWidth and y +
            // TileHeight. For a 2x2 building at (5,5) that is (4,4) to (7,7), corners included.
            // The footprint's own tiles are skipped by the entity check.
            Tiles.ForEachTileContainerInArea(tile.x - 1, tile.y - 1, tile.x + Position.TileWidth, tile.y + Position.TileHeight, c =>
            {
                if (c.HasPlacedBuilding && c.BuildingEntity != entity && (adjacent.targetableFlags.Length == 0 || c.BuildingEntity.HasAnyTag(adjacent.targetableFlags)))
                {
                    neighbours.Add(c.BuildingEntity);
                }
                return true;
            });
            foreach (TileEntity neighbour in neighbours)
            {
                CastData cast = new CastData(entity, neighbour, neighbour.CenterPosition);
                foreach (EffectTemplate effect in adjacent.effects)
                {
                    applied.AddRange(EffectsCaster.AddAndReturnList(cast, effect));
                }
            }
        }

        public override void OnRemoved()
        {
            base.OnRemoved();
            foreach (EntityEffect effect in applied)
            {
                if (effect.Entity != null)
                {
                    effect.Entity.Effects.RemoveEffect(effect);
                }
            }
            // Cleared so a second OnRemoved removes nothing.
            applied.Clear();
        }
    }
}
