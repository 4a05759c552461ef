/*
 * Pairs a friend's clide with the resource collected from them, read and written by key.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>What was collected from one friend in the tavern.</summary>
	public class TarventHarvestFriendTO : RakshaItem
	{
		public string clide;
		public Resource resource;

		public TarventHarvestFriendTO() {}
		public TarventHarvestFriendTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: resource = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			// The resource is written without a presence check, whereas an empty clide is left out
			// and reads back as null.
			_output.Write(2, resource);
		}
	}
}
