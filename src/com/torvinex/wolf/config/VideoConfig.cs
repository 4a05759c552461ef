/*
 * Holds video settings: an array of environment flags, three float chances, a count limit, a count
 * duration and an optional chest id. ReadKey and Write map them to keys 1 to 7. The chestId
 * property turns chestId_id into a ClientChestTemplate through GameConfig and caches the first
 * non-null result.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class VideoConfig : RakshaItem
    {
        [DefaultValue((float) 0f)]
        public float videoCanvasChance;
        [DefaultValue((float) 0f)]
        public float videoPreBattleChance;
        [DefaultValue((float) 0f)]
        public float videoPostBattleChance;
        [DefaultValue(0)]
        public int videoCountLimit;
        private ClientChestTemplate _chestId;
        /// <summary>
        /// Starts as an empty array in both constructors and is replaced as a whole by key 1.
        /// </summary>
        public EnvironmentBool[] enabled;
        [DefaultValue("")]
        public string chestId_id;
        /// <summary>
        /// Defaults to 0xdbba00 (14,400,000) in both constructors, not 0. Write leaves this value
        /// out.
        /// </summary>
        [DefaultValue(0xdbba00)]
        public ulong videoCountDurationMsecs;

        public VideoConfig()
        {
            this.enabled = new EnvironmentBool[0];
            this.chestId_id = string.Empty;
            this.videoCountDurationMsecs = 0xdbba00L;
        }

        public VideoConfig(RakshaRoot root) : base(root)
        {
            this.enabled = new EnvironmentBool[0];
            this.chestId_id = string.Empty;
            this.videoCountDurationMsecs = 0xdbba00L;
        }

        [JsonIgnore]
        public ClientChestTemplate chestId
        {
            get
            {
                if ((this._chestId == null) && !string.IsNullOrEmpty(this.chestId_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if (db != null)
                    {
                        // A null result is not cached, so the next access repeats the lookup.
                        this._chestId = db.GetClientChestById(this.chestId_id);
                    }
                }
                return this._chestId;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    // Read as a sequence of EnvironmentBool objects and cast to an array.
                    this.enabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool));
                    break;

                case 2:
                    this.videoCanvasChance = _input.ReadFloat();
                    break;

                case 3:
                    this.videoPreBattleChance = _input.ReadFloat();
                    break;

                case 4:
                    this.videoPostBattleChance = _input.ReadFloat();
                    break;

                case 5:
                    this.videoCountLimit = _input.ReadIntZ();
                    break;

                case 6:
                    this.chestId_id = _input.ReadString();
                    break;

                case 7:
                    // Read with ReadUlong and written with plain Write, not the Z forms used for
                    // videoCountLimit.
                    this.videoCountDurationMsecs = _input.ReadUlong();
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Written whenever the array exists, so an empty array still writes key 1.
            if (this.enabled != null)
            {
                _output.Write(1, this.enabled);
            }
            if (this.videoCanvasChance != 0f)
            {
                _output.Write(2, this.videoCanvasChance);
            }
            if (this.videoPreBattleChance != 0f)
            {
                _output.Write(3, this.videoPreBattleChance);
            }
            if (this.videoPostBattleChance != 0f)
            {
                _output.Write(4, this.videoPostBattleChance);
            }
            if (this.videoCountLimit != 0)
            {
                _output.WriteZ(5, this.videoCountLimit);
            }
            if (!string.IsNullOrEmpty(this.chestId_id))
            {
                _output.Write(6, this.chestId_id);
            }
            // Left out only when it equals the constructor default, so a missing key 7 reads back
            // as 0xdbba00. A value of 0 differs from that default and is written explicitly, so it
            // survives the round trip.
            if (this.videoCountDurationMsecs != 0xdbba00L)
            {
                _output.Write(7, this.videoCountDurationMsecs);
            }
        }
    }
}
