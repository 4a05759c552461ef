// The config updates the game-server stand-in holds (its CMS): a folder with any of gameconfig.json,
// langconfig.json and newsconfig.json, in the form the game bakes its own (JSON passed once through
// raksha). Sync tells the versions it holds; GetCMS answers the config of the asked type and version.
// A game config held here is also the one the stand-in plays by.
using System;
using System.IO;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.newsconfig;
using raksha;

namespace GameServerStub
{
    internal static class Cms
    {
        public static GameConfig Game { get; private set; }
        public static LangConfig Lang { get; private set; }
        public static NewsConfig News { get; private set; }

        /// <summary>Reads the configs the folder holds; a missing folder or file holds nothing of that kind.</summary>
        public static void Load(string folder)
        {
            if (folder == null || !Directory.Exists(folder))
            {
                Console.WriteLine("No config updates held" + (folder != null ? " (no folder " + folder + ")" : ""));
                return;
            }
            Game = Read<GameConfig>(Path.Combine(folder, "gameconfig.json"));
            Lang = Read<LangConfig>(Path.Combine(folder, "langconfig.json"));
            News = Read<NewsConfig>(Path.Combine(folder, "newsconfig.json"));
            if (Game != null)
            {
                Config.GameHandle.Set(Game);
            }
            Console.WriteLine("Config updates held: game " + Version(Game) + ", lang " + Version(Lang) + ", news " + Version(News));
        }

        private static T Read<T>(string file) where T : RakshaDatabase, new()
        {
            if (!File.Exists(file)) return null;
            return ProtoInput.FromBytes<T>(JsonFx.Json.JsonReader.Deserialize<T>(File.ReadAllText(file)).ToBytes(), Config.Root);
        }

        private static string Version(RakshaDatabase config)
        {
            return config != null ? config.GetVersion() : "none";
        }

        /// <summary>The versions of what is held, for a sync.</summary>
        public static void AddVersions(RespSync sync)
        {
            if (Game != null) sync.gameConfigVersion = Game.version;
            if (Lang != null) sync.langConfigVersion = Lang.version;
            if (News != null) sync.newsConfigVersion = News.version;
        }

        /// <summary>Fills the answer with the config asked for; gives why it cannot, or null.</summary>
        public static string Answer(ReqGetCMS req, RespGetCMS resp)
        {
            RakshaDatabase held = req.configType == ReqGetCMS.CMSType.GameConfig ? Game
                : req.configType == ReqGetCMS.CMSType.LangConfig ? Lang
                : req.configType == ReqGetCMS.CMSType.NewsConfig ? (RakshaDatabase)News : null;
            if (held == null) return "no " + req.configType + " held";
            if (!string.IsNullOrEmpty(req.version) && req.version != held.GetVersion()) return req.configType + " " + req.version + " is not held (" + held.GetVersion() + " is)";
            resp.gameConfig = held as GameConfig;
            resp.langConfig = held as LangConfig;
            resp.newsConfig = held as NewsConfig;
            Console.WriteLine("  sent " + req.configType + " " + held.GetVersion());
            return null;
        }
    }
}
