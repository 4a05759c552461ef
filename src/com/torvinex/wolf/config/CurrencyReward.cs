/*
 * Reward holding one Resource object, stored in a nested message under tag 5 after the BaseReward
 * fields. Tag 5 is what BaseReward.ReadAndCreate uses to build this class.
 */
using JsonFx.Json;
using System.ComponentModel;
using raksha;
namespace com.torvinex.wolf.config
{
	public class CurrencyReward : BaseReward, DerivedRakshaItem
	{
		[DefaultValueAttribute(null)]
		public Resource resource;

		public CurrencyReward () {}
		public CurrencyReward(RakshaRoot root) : base (root) {}
		bool _wbase = false;
		protected override void ReadKey (int _key, ProtoInput _input)
		{
			if (_wbase) {
				switch(_key)
				{
				case 1: resource = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: base.ReadKey(_key, _input); break;
				}
			} else if (_key == 5) {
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
				_output.Write(5, this);
				_wbase = false;
			} else {
				// A null resource still produces an empty tag-5 message, which is enough for
				// ReadAndCreate to rebuild a CurrencyReward.
				if (resource != null) {
					_output.Write(1, resource);
				}
			}
		}
	}
}
