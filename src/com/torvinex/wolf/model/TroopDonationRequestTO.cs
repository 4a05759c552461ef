/*
 * Holds a troop request with its requester, comment and donations, read and written by key. The
 * donations nest TroopDonationTO items under key 4.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance member's request for troops and the donations made to it so far.</summary>
	public class TroopDonationRequestTO : RakshaItem
	{
		public string requesterClide;
		public string requesterName;
		public string comment;
		/// <summary>
		/// Starts as an empty array, and Write leaves an empty one out, so a request with no
		/// donations so far still reads back with an empty, non-null array.
		/// </summary>
		public TroopDonationTO[] donations = new TroopDonationTO[0];

		public TroopDonationRequestTO() {}
		public TroopDonationRequestTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: requesterClide = _input.ReadString(); break;
				case 2: requesterName = _input.ReadString(); break;
				case 3: comment = _input.ReadString(); break;
				case 4: donations = (TroopDonationTO[])_input.ReadObjects(typeof(TroopDonationTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(requesterClide)) _output.Write(1, requesterClide);
			if (!string.IsNullOrEmpty(requesterName)) _output.Write(2, requesterName);
			if (!string.IsNullOrEmpty(comment)) _output.Write(3, comment);
			if (donations != null && donations.Length > 0) _output.Write(4, donations);
		}
	}
}
