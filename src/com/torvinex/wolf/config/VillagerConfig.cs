/*
 * Holds the villager settings as a config item that reads and writes itself by numbered keys and
 * turns its four troop ids into templates on demand through the GameConfig database. The id fields
 * are the stored form; the JsonIgnore properties look the troop up again on every access and keep
 * nothing.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// Ambient villagers of the home canvas: which troops play villager, builder, pet and miner,
    /// how many villagers each large building brings and the caps per detail level.
    /// </summary>
    public class VillagerConfig : RakshaItem
    {
        [DefaultValue("")]
        public string basicVillager_id = string.Empty;
        [DefaultValue("")]
        public string builderVillager_id = string.Empty;
        [DefaultValue("")]
        public string petVillager_id = string.Empty;
        [DefaultValue("")]
        public string minerVillager_id = string.Empty;
        /// <summary>
        /// Zero is the default: Write leaves it out, and a read that finds no key 5 keeps 0.
        /// </summary>
        [DefaultValue(0f)]
        public float villagerToBuildingRatio;
        [DefaultValue(0)]
        public int maxVillagersLowLod;
        [DefaultValue(0)]
        public int maxVillagersHighLod;

        public VillagerConfig()
        {
        }

        public VillagerConfig(RakshaRoot root) : base(root)
        {
        }

        [JsonIgnore]
        public TroopTemplate basicVillager { get { return Troop(basicVillager_id); } }
        [JsonIgnore]
        public TroopTemplate builderVillager { get { return Troop(builderVillager_id); } }
        [JsonIgnore]
        public TroopTemplate petVillager { get { return Troop(petVillager_id); } }
        [JsonIgnore]
        public TroopTemplate minerVillager { get { return Troop(minerVillager_id); } }

        /// <summary>
        /// Returns null when no GameConfig is reachable or the id is empty; otherwise it returns
        /// whatever GetTroopById gives for that id, unchecked.
        /// </summary>
        private TroopTemplate Troop(string id)
        {
            var db = GetDb<GameConfig>();
            return db != null && !string.IsNullOrEmpty(id) ? db.GetTroopById(id) : null;
        }

        /// <summary>
        /// Keys 1 to 7 match those in Write; any other key goes to Skip, so unknown fields do not
        /// stop the read.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: basicVillager_id = _input.ReadString(); break;
                case 2: builderVillager_id = _input.ReadString(); break;
                case 3: petVillager_id = _input.ReadString(); break;
                case 4: minerVillager_id = _input.ReadString(); break;
                case 5: villagerToBuildingRatio = _input.ReadFloat(); break;
                // The caps use ReadIntZ here and WriteZ in Write; changing one side without the
                // other would misread stored values.
                case 6: maxVillagersLowLod = _input.ReadIntZ(); break;
                case 7: maxVillagersHighLod = _input.ReadIntZ(); break;
                default: _input.Skip(); break;
            }
        }

        /// <summary>
        /// Each field is written only when it differs from its initial value (empty string or
        /// zero), so an all-default item writes no keys and reads back unchanged.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(basicVillager_id)) _output.Write(1, basicVillager_id);
            if (!string.IsNullOrEmpty(builderVillager_id)) _output.Write(2, builderVillager_id);
            if (!string.IsNullOrEmpty(petVillager_id)) _output.Write(3, petVillager_id);
            if (!string.IsNullOrEmpty(minerVillager_id)) _output.Write(4, minerVillager_id);
            if (villagerToBuildingRatio != 0f) _output.Write(5, villagerToBuildingRatio);
            if (maxVillagersLowLod != 0) _output.WriteZ(6, maxVillagersLowLod);
            if (maxVillagersHighLod != 0) _output.WriteZ(7, maxVillagersHighLod);
        }
    }
}
