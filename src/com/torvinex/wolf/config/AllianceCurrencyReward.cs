/*
 * Serializes a reward holding one Resource. The base reward fields are written first, then this
 * class's own field goes inside a nested block under key 22, and _wbase tells ReadKey and Write
 * which of the two levels they are on.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class AllianceCurrencyReward : BaseReward
	{
		[DefaultValue(null)]
		public Resource resource = null;

		private bool _wbase;
		
		public AllianceCurrencyReward()
		{
		}

		public AllianceCurrencyReward(RakshaRoot root)
			: base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			if (_wbase)
			{
				if (_key == 1)
				{
					resource = (Resource)_input.ReadObject(typeof(Resource));
				}
				else
				{
					base.ReadKey(_key, _input);
				}
			}
			else if (_key == 22)
			{
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
			}
			else
			{
				base.ReadKey(_key, _input);
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!_wbase)
			{
				base.Write(_output);
				_wbase = true;
				_output.Write(22u, this);
				_wbase = false;
			}
			else if (resource != null)
			{
				// A null resource writes nothing, so it reads back as the null default.
				_output.Write(1u, resource);
			}
		}
	}
}
