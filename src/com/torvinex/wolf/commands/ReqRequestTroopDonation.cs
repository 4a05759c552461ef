/*
 * Carries a troop request with an optional comment under key 1 and the spent resource under key 2.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Asks the alliance for troops.</summary>
	public class ReqRequestTroopDonation : RakshaItem
	{
		public string comment;
		public Resource spent;

		public ReqRequestTroopDonation() {}
		public ReqRequestTroopDonation(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: comment = _input.ReadString(); break;
				case 2: spent = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(comment)) _output.Write(1, comment);
			// The resource goes to Write without a null check, unlike the comment.
			_output.Write(2, spent);
		}
	}
}
