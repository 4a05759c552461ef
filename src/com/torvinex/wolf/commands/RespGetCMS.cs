/*
 * Carries up to three configs, for game, language and news, each a nested object under keys 1, 2
 * and 3.
 */
using raksha;
using com.torvinex.wolf.config;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.newsconfig;

namespace com.torvinex.wolf.commands
{
	/// <summary>The config asked for, or nothing when the cached one is current.</summary>
	public class RespGetCMS : RakshaItem
	{
		public GameConfig gameConfig;
		public LangConfig langConfig;
		public NewsConfig newsConfig;

		public RespGetCMS() {}
		public RespGetCMS(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: gameConfig = (GameConfig)_input.ReadObject(typeof(GameConfig)); break;
				case 2: langConfig = (LangConfig)_input.ReadObject(typeof(LangConfig)); break;
				case 3: newsConfig = (NewsConfig)_input.ReadObject(typeof(NewsConfig)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// All three are passed to Write on every call with no null check here, unlike the
			// optional string and array fields elsewhere. A config the reader never sees stays
			// null.
			_output.Write(1, gameConfig);
			_output.Write(2, langConfig);
			_output.Write(3, newsConfig);
		}
	}
}
