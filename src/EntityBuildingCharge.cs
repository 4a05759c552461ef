/*
 * Holds one building charge configuration as an entity component; the template is fixed at
 * construction and read-only afterwards.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using Kampai.Util;

public class EntityBuildingCharge : EntityComponent
{
	public EntityBuildingCharge(com.torvinex.wolf.config.BuildingCharge chargeTemplate)
	{
		this.ChargeTemplate = chargeTemplate;
	}

	public com.torvinex.wolf.config.BuildingCharge ChargeTemplate { get; private set; }
}
