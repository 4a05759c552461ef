/*
 * Encodes a paid skip of a project donation cooldown, naming the project template and the resource
 * spent under keys 1 and 2.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Pays to skip an alliance project's donation cooldown.</summary>
	public class ReqPayToSkipProjectDonation : RakshaItem
	{
		public string projectTemplateId;
		public Resource spent;

		public ReqPayToSkipProjectDonation() {}
		public ReqPayToSkipProjectDonation(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: projectTemplateId = _input.ReadString(); break;
				// ReadObject builds a Resource from the nested data; without key 2, spent stays
				// null.
				case 2: spent = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(projectTemplateId)) _output.Write(1, projectTemplateId);
			_output.Write(2, spent);
		}
	}
}
