using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance member: the profile and the role.</summary>
	public class AllianceMemberTO : RakshaItem
	{
		public string clide;
		public string role;
		public ProfileTO profile;

		public AllianceMemberTO() {}
		public AllianceMemberTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: role = _input.ReadString(); break;
				case 3: profile = (ProfileTO)_input.ReadObject(typeof(ProfileTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(role)) _output.Write(2, role);
			_output.Write(3, profile);
		}
	}
}
