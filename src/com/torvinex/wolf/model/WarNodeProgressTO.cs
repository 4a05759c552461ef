using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's progress at a war node.</summary>
	public class WarNodeProgressTO : RakshaItem
	{
		public WarNodeState state;
		public int attempts;
		public string[] usedTitanIds = new string[0];

		public WarNodeProgressTO() {}
		public WarNodeProgressTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: state = (WarNodeState)_input.ReadUint(); break;
				case 2: attempts = _input.ReadIntZ(); break;
				case 3: usedTitanIds = _input.ReadStrings(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (state != 0) _output.Write(1, (uint)state);
			if (attempts != 0) _output.WriteZ(2, attempts);
			if (usedTitanIds != null && usedTitanIds.Length > 0) _output.Write(3, usedTitanIds);
		}
	}
}
