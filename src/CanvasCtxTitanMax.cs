/*
 * Upgrade panel for buildings that cap titan level. It shows the current max titan level from the
 * inherited buildingTemplate, read after base.Populate. When a next building level exists, it also
 * shows that level's number, its max titan level and its portrait.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class CanvasCtxTitanMax : CanvasContextUpgrade
{
        [SerializeField]
        private UILabel thisLevelLbl;

        [SerializeField]
        private UILabel nextLevelLbl;

		[SerializeField]
       	private UILabel nextMaxTitanLevelLbl;

        [SerializeField]
        private UIScalingSprite ScalingSprite;

		public override void Populate(TileEntity entity)
		{
			base.Populate(entity);

			// Get next level.
			BuildingTemplate nextLevel = EntityConfigUtils.FindNextLevel(buildingTemplate, false);
			
			// Fill out current upgrade details.
			PopulateUtil.Populate(thisLevelLbl, Lang.Tran("upgrade-max-titan-lvl", "level", StringUtils.AddCommasToNumber(buildingTemplate.maxTitanLevel), "Max titan level [level]"));
			
			// Fill out next upgrade details.
			if (nextLevel != null)
			{
				PopulateUtil.Populate(nextLevelLbl, Lang.Tran("upgrade-lvl-unlocks", "level", StringUtils.AddCommasToNumber(nextLevel.level), "Level [level] Unlocks"));
				PopulateUtil.Populate(nextMaxTitanLevelLbl, Lang.Tran("upgrade-max-titan-lvl", "level", StringUtils.AddCommasToNumber(nextLevel.maxTitanLevel), "Max titan level [level]"));

				if (ScalingSprite)
				{
	                BuildingPortraitMaker.LoadInto(ScalingSprite, nextLevel);
				}
			}
			else
			{
				// At the top level both next-level labels are cleared, so a reused panel shows no
				// stale text. The portrait sprite is left untouched in this branch.
				PopulateUtil.Populate(nextLevelLbl, string.Empty);
				PopulateUtil.Populate(nextMaxTitanLevelLbl, string.Empty);
			}
			
		}
}
