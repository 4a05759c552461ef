/*
 * Encodes a chat message: a scope, the text and an array of actions, under keys 1 to 3, each left
 * out when unset.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Sends a chat message to a scope, with the actions it offers.</summary>
	public class ReqSendChat : RakshaItem
	{
		public ChatTO.Scope scope;
		public string message;
		public BaseAction[] actions = new BaseAction[0];

		public ReqSendChat() {}
		public ReqSendChat(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: scope = (ChatTO.Scope)_input.ReadUint(); break;
				case 2: message = _input.ReadString(); break;
				// Unlike the other arrays, ReadObjects is given BaseAction.ReadAndCreate, so each
				// element is built through that method rather than from the type alone.
				case 3: actions = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (scope != 0) _output.Write(1, (uint)scope);
			if (!string.IsNullOrEmpty(message)) _output.Write(2, message);
			if (actions != null && actions.Length > 0) _output.Write(3, actions);
		}
	}
}
