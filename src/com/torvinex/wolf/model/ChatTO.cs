using System;
using System.Collections.Generic;
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace com.torvinex.wolf.model
{
	/// <summary>A chat message.</summary>
	public class ChatTO : RakshaItem
	{
		public enum Scope { Unknown, Global, Alliance }

		public ChatTO() {}
		public ChatTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
		}
	}
}
