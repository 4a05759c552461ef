using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance's public details.</summary>
	public class AllianceTO : RakshaItem
	{
		public string id;
		public string name;
		public AllianceFlag flag;
		public int honor;
		public int level;
		public int warsWon;
		public ulong modifyTime;

		public AllianceTO() {}
		public AllianceTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: flag = (AllianceFlag)_input.ReadObject(typeof(AllianceFlag)); break;
				case 4: honor = _input.ReadIntZ(); break;
				case 5: level = _input.ReadIntZ(); break;
				case 6: warsWon = _input.ReadIntZ(); break;
				case 7: modifyTime = _input.ReadUlong(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			_output.Write(3, flag);
			if (honor != 0) _output.WriteZ(4, honor);
			if (level != 0) _output.WriteZ(5, level);
			if (warsWon != 0) _output.WriteZ(6, warsWon);
			if (modifyTime != 0) _output.Write(7, modifyTime);
		}
	}
}
