using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A titan's level and experience.</summary>
	public class TitanLevelTO : RakshaItem
	{
		public string titanId;
		public int level;
		public int xp;

		public TitanLevelTO() {}
		public TitanLevelTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: level = _input.ReadIntZ(); break;
				case 3: xp = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			if (level != 0) _output.WriteZ(2, level);
			if (xp != 0) _output.WriteZ(3, xp);
		}
	}
}
