using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A building moved in the village editor.</summary>
	public class MoveBuildingTO : RakshaItem
	{
		public uint id;
		public int previousX;
		public int previousY;
		public int newX;
		public int newY;

		public MoveBuildingTO() {}
		public MoveBuildingTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadUint(); break;
				case 2: previousX = _input.ReadIntZ(); break;
				case 3: previousY = _input.ReadIntZ(); break;
				case 4: newX = _input.ReadIntZ(); break;
				case 5: newY = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (id != 0) _output.Write(1, id);
			if (previousX != 0) _output.WriteZ(2, previousX);
			if (previousY != 0) _output.WriteZ(3, previousY);
			if (newX != 0) _output.WriteZ(4, newX);
			if (newY != 0) _output.WriteZ(5, newY);
		}
	}
}
