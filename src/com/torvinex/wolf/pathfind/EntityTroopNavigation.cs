/*
 * Each Tick runs the base step first and does nothing more during the battle's Start phase. It
 * then picks a new target when the current one is gone, and stops and faces the target once it is
 * in primary-ability range. Otherwise it steers toward the target and switches to any building
 * blocking the way.
 */
using UnityEngine;

namespace com.torvinex.wolf.pathfind
{
    /// <summary>
    /// Ground troop navigation: picks the best target, walks straight at it and stops in range so
    /// its abilities can fire. A building standing in the way becomes the target instead, so
    /// walls get broken through.
    /// </summary>
    public class EntityTroopNavigation : EntityNavigation
    {
        private const float RETARGET_SECONDS = 0.5f;

        /// <summary>
        /// Seconds until the next target search. It keeps falling while a target is held, so losing
        /// that target triggers a search on the same tick.
        /// </summary>
        private float retargetLeft;

        public override void SetParent(TileEntity parent)
        {
            base.SetParent(parent);
            AnnounceWhenAttackedByTroop();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            if (World.BattleDirector != null && World.BattleDirector.Stage == BattleDirector.Phase.Start)
            {
                return;
            }

            retargetLeft -= deltaTime;
            TileEntity target = TargetEntity;
            if ((target == null || !target.Targetable) && retargetLeft <= 0f)
            {
                retargetLeft = RETARGET_SECONDS;
                FindAndSetTargetNav();
                target = TargetEntity;
            }

            // Troops that are busy or have no valid target stop travelling but keep their current
            // target.
            if (target == null || !target.Targetable || Busy)
            {
                Travelling = false;
                return;
            }

            if (Abilities.PrimaryAbility != null && Abilities.IsTargetInRangeForAbility(target, Abilities.PrimaryAbility))
            {
                Travelling = false;
                Position.FacePosition(target.CenterPosition);
                return;
            }

            SetTravelTarget(target.CenterPosition);
            ApplyNavigation(deltaTime);

            TileEntity blocker = FindBlockingBuilding(target);
            if (blocker != null)
            {
                SetTargetEntity(blocker);
            }
        }

        /// <summary>An enemy building other than the target covering the tile just ahead.</summary>
        private TileEntity FindBlockingBuilding(TileEntity target)
        {
            // The probe sits max(0.5, radius) ahead: a troop of radius 0.3 checks 0.5 tiles out,
            // and one of radius 1.2 checks 1.2.
            Vector3 ahead = CenterPosition + Position.Facing * Mathf.Max(0.5f, Position.PhysicalRadius);
            TileContainer tile = Tiles.Get(Mathf.FloorToInt(ahead.x), Mathf.FloorToInt(ahead.y));
            if (tile == null || !tile.HasPlacedBuilding)
            {
                return null;
            }
            TileEntity building = tile.BuildingEntity;
            if (building == target || !building.Targetable || !AssumedOwner.IsEnemy(building))
            {
                return null;
            }
            // Only a building the primary ability can be cast at is taken as a blocker.
            return Abilities.CanCastToTarget(building, Abilities.PrimaryAbility) ? building : null;
        }

        public override void NearbyObstacleDestroyed(TileEntity obstacle, float distance)
        {
            // Zeroing the timer lets the next Tick search at once, and a target that is no longer
            // targetable is dropped.
            retargetLeft = 0f;
            if (TargetEntity != null && !TargetEntity.Targetable)
            {
                SetTargetEntity(null);
            }
        }
    }
}
