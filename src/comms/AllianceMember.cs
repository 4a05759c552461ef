global using AllianceMember = comms.AllianceMember;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    /// <summary>A player's membership of an alliance: role, honor, personal flag and per-member stats.</summary>
    public class AllianceMember
    {
        public readonly Alliance Alliance;
        public string Clide;
        public string Name;
        public AllianceRole Role;
        public int Honor;
        public PersonalFlag Flag;
        public long LastOnlineTime;
        private readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public AllianceMember(Alliance alliance, string clide, string name)
        {
            Alliance = alliance;
            Clide = clide;
            Name = name;
        }

        /// <summary>The alliance's member list this membership belongs to.</summary>
        public AllianceMembers Members
        {
            get { return Alliance != null ? Alliance.Members : null; }
        }

        public int GetStat(string id) { int v; return stats.TryGetValue(id, out v) ? v : 0; }

        public void IncrementStat(string id, int amount)
        {
            stats[id] = GetStat(id) + amount;
        }

        /// <summary>Tells the member list that this member changed.</summary>
        public void OnChanged()
        {
            if (Members != null) Members.NotifyChanged();
        }
    }
}
