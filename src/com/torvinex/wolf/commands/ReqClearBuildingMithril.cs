using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Removes the mithril upgrade from a building.</summary>
	public class ReqClearBuildingMithril : RakshaItem
	{
		public uint buildingId;

		public ReqClearBuildingMithril() {}
		public ReqClearBuildingMithril(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadUint(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.Write(1, buildingId);
		}
	}
}
