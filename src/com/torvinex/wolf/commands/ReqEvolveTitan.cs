/*
 * Sends a titan id as key 1 and a single EvolutionMaterialReward under key 2, which is read back
 * through ReadObject with that type.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Evolves a titan with an evolution material.</summary>
	public class ReqEvolveTitan : RakshaItem
	{
		public string titanId;
		public EvolutionMaterialReward reward;

		public ReqEvolveTitan() {}
		public ReqEvolveTitan(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: reward = (EvolutionMaterialReward)_input.ReadObject(typeof(EvolutionMaterialReward)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			// The material object goes to Write on every call with no test here, while the id is
			// skipped when it is empty.
			_output.Write(2, reward);
		}
	}
}
