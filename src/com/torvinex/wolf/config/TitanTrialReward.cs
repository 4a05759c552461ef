/*
 * Holds a float threshold, one BaseReward and an optional description override, and moves them
 * through the keyed stream. ReadKey stores the value for keys 1 to 3, and Write emits a key only
 * when its field differs from its default.
 */
namespace com.torvinex.wolf.config {
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TitanTrialReward : RakshaItem
	{
		public TitanTrialReward()
		{
		}

		public TitanTrialReward(RakshaRoot root) : base(root)
		{
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					threshold = _input.ReadFloat();
					break;
				case 2:
					reward = (BaseReward) BaseReward.ReadAndCreate(_input);
					break;
				case 3:
					descriptionOverride = _input.ReadString();
					break;
				default:
					// Unknown keys are skipped, so a stream carrying keys this class has no case
					// for still loads its known fields.
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (threshold != 0f)
			{
				_output.Write(1, threshold);
			}
			if (reward != null)
			{
				_output.Write(2, reward);
			}
			// Key 3 is dropped for an empty override, which a reader then gets back from the
			// field's empty initializer.
			if (descriptionOverride != string.Empty)
			{
				_output.Write(3, descriptionOverride);
			}
		}

		[DefaultValue(0f)]
		public float threshold;
		[DefaultValue((string) null)]
		public BaseReward reward;
		[DefaultValue("")]
		public string descriptionOverride = string.Empty;
	}
}
