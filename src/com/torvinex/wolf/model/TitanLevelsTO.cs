using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>Titan levels, e.g. a defender's.</summary>
	public class TitanLevelsTO : RakshaItem
	{
		public TitanLevelTO[] levels = new TitanLevelTO[0];

		public TitanLevelsTO() {}
		public TitanLevelsTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: levels = (TitanLevelTO[])_input.ReadObjects(typeof(TitanLevelTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (levels != null && levels.Length > 0) _output.Write(1, levels);
		}
	}
}
