using System.Collections.Generic;

/// <summary>What SALang translates through: text by id, with [key] replacements.</summary>
public interface ITranslator
{
    string Tran(string id, Dictionary<string, string> replacements, string fallback);
    IEnumerable<string> GetKeys();
    bool HasTran(string id);
}
