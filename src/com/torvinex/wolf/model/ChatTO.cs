/*
 * Holds one chat message for a keyed stream: ReadKey assigns each known key to its field and skips
 * unknown ones. Write emits a field only when it differs from its default, except the flag, which
 * is always passed to the output.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>A chat message: who sent it, where, and the actions it offers.</summary>
	public class ChatTO : RakshaItem
	{
		/// <summary>
		/// Unknown is 0 and so is never written; a message without key 1 reads back as Unknown.
		/// </summary>
		public enum Scope { Unknown, Global, Alliance }
		public Scope scope;
		public string clide;
		public string name;
		public PersonalFlag flag;
		public string message;
		public BaseAction[] actions = new BaseAction[0];

		public ChatTO() {}
		public ChatTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// The cast accepts any number, so a value beyond Alliance is kept as an unnamed
				// Scope.
				case 1: scope = (Scope)_input.ReadUint(); break;
				case 2: clide = _input.ReadString(); break;
				case 3: name = _input.ReadString(); break;
				case 4: flag = (PersonalFlag)_input.ReadObject(typeof(PersonalFlag)); break;
				case 5: message = _input.ReadString(); break;
				// Entries are built through BaseAction.ReadAndCreate instead of a plain type read,
				// unlike the other object arrays in these items.
				case 6: actions = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (scope != 0) _output.Write(1, (uint)scope);
			if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
			if (!string.IsNullOrEmpty(name)) _output.Write(3, name);
			_output.Write(4, flag);
			if (!string.IsNullOrEmpty(message)) _output.Write(5, message);
			if (actions != null && actions.Length > 0) _output.Write(6, actions);
		}
	}
}
