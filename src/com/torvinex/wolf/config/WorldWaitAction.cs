/*
 * Action that waits a number of seconds and holds a list of further actions and a worldBound flag.
 * All three are stored in a nested message under tag 19.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class WorldWaitAction : BaseAction, DerivedRakshaItem
	{
		[DefaultValueAttribute(0F)]
		public float seconds;

		public BaseAction [] actions = new BaseAction[0];

		/// <summary>
		/// Initialised to true to match its default. Write emits field 3 only when it is false, so
		/// a missing field has to read back as true.
		/// </summary>
		[DefaultValueAttribute(true)]
		public bool worldBound = true;

		public WorldWaitAction () {}
		public WorldWaitAction(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: seconds = _input.ReadFloat(); break;
				// Each nested action is built through BaseAction.ReadAndCreate rather than as a
				// fixed type, so the array can hold different action subclasses.
				case 2: actions = (BaseAction[])_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate); break;
				case 3: worldBound = _input.ReadBool(); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 19) {
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			} else {
				base.ReadKey(_key, _input);
			}
		}
		public override void Write(ProtoOutput _output)
		{
			if (_wbase == false) {
				base.Write(_output);
				_wbase = true;
				_output.Write(19, this);
				_wbase = false;
			} else {
				if (seconds != 0F) {
					_output.Write(1, seconds);
				}
				if (actions != null) {
					_output.Write(2, actions);
				}
				if (worldBound != true) {
					_output.Write(3, worldBound);
				}
			}
		}
	}
}
