/*
 * Config handle for LangConfig, named "langconfig", that registers itself as SALang's translator
 * and answers translation calls through Lang, listing keys from the loaded translations.
 */
using System.Collections.Generic;
using System.Linq;
using raksha;
using com.torvinex.wolf.langconfig;
using UnityEngine;

public class LangConfigHandle : ConfigHandle<LangConfig>, ITranslator {

    /// <summary>
    /// Register the translation handler with the SALang library
    /// </summary>
    public LangConfigHandle(RakshaRoot root) : base(root) {
        SALang.Translator = this;
    }

    public override string Name {
        get {
            return "langconfig";
        }
    }

    public string Tran(string id, Dictionary<string, string> replacements, string fallback) {
        return Lang.Tran(id, replacements, fallback);
    }

    public IEnumerable<string> GetKeys() {
        // The translations array is read now, but the ids are projected lazily as the caller
        // enumerates.
        return Data.translations.Select(t => t.id);
    }

    public bool HasTran(string id) {
        return Lang.HasTran(id, false);
    }
}
