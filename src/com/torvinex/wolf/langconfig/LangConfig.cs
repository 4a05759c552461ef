/*
 * Config database holding translations and languages, read and written by numbered keys, with its
 * version under key 100.
 */
using System;
using raksha;

namespace com.torvinex.wolf.langconfig
{
    /// <summary>The language config: the translations of the current language and the languages on offer.</summary>
    public class LangConfig : RakshaDatabase
    {
        public string version = string.Empty;
        public Translation[] translations = new Translation[0];
        public Language[] languages = new Language[0];

        public LangConfig() { }
        public LangConfig(RakshaRoot root) : base(root) { }

        public override string GetVersion() { return version; }
        public override void SetVersion(string ver) { version = ver; }

        public Language GetLanguageById(string id)
        {
            // A null id returns null without searching; otherwise ids match case-insensitively, so
            // "EN" finds "en", and Array.Find returns the first match, so a duplicate id shadows
            // later entries.
            return id == null ? null : Array.Find(languages, l => string.Equals(l.id, id, StringComparison.OrdinalIgnoreCase));
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: translations = (Translation[])_input.ReadObjects(typeof(Translation)); break;
                case 2: languages = (Language[])_input.ReadObjects(typeof(Language)); break;
                case 100: version = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Both arrays are written whenever non-null, even when empty, while the version is
            // left out when empty.
            if (translations != null) _output.Write(1, translations);
            if (languages != null) _output.Write(2, languages);
            if (!string.IsNullOrEmpty(version)) _output.Write(100, version);
        }
    }
}
