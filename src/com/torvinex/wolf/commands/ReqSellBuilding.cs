using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sells a building.</summary>
	public class ReqSellBuilding : RakshaItem
	{
		public uint buildingId;

		public ReqSellBuilding() {}
		public ReqSellBuilding(RakshaRoot root) : base(root) {}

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
