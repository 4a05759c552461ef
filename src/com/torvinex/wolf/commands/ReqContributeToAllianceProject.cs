/*
 * Sends a contribution to a project as four keyed fields: template id, amount, time and relic id.
 * The two numbers use the Z readers and WriteZ.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Donates resources to an alliance project.</summary>
	public class ReqContributeToAllianceProject : RakshaItem
	{
		public string projectTemplateId;
		public int amount;
		public long contributionTime;
		public string relicId;

		public ReqContributeToAllianceProject() {}
		public ReqContributeToAllianceProject(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: projectTemplateId = _input.ReadString(); break;
				case 2: amount = _input.ReadIntZ(); break;
				case 3: contributionTime = _input.ReadLongZ(); break;
				case 4: relicId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(projectTemplateId)) _output.Write(1, projectTemplateId);
			// An amount or a time of 0 is left out, and the reader then keeps that field at 0; a
			// relic id is likewise dropped when it is null or empty.
			if (amount != 0) _output.WriteZ(2, amount);
			if (contributionTime != 0) _output.WriteZ(3, contributionTime);
			if (!string.IsNullOrEmpty(relicId)) _output.Write(4, relicId);
		}
	}
}
