using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A rooster's value.</summary>
	public class RoosterDataTO : RakshaItem
	{
		public RoosterType roosterId;
		public int roosterValue;

		public RoosterDataTO() {}
		public RoosterDataTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: roosterId = (RoosterType)_input.ReadUint(); break;
				case 2: roosterValue = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (roosterId != 0) _output.Write(1, (uint)roosterId);
			if (roosterValue != 0) _output.WriteZ(2, roosterValue);
		}
	}
}
