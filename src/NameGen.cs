using System.Text;
using UnityEngine;

/// <summary>Makes pronounceable random player names: for opponents that have none (offline and stand-in battles) and a new player's first name.</summary>
public static class NameGen
{
    static readonly string[] Starts = { "Ar", "Bel", "Cor", "Dra", "El", "Fen", "Gar", "Hal", "Isen", "Kor", "Lun", "Mor", "Nor", "Or", "Rag", "Sar", "Tor", "Ul", "Val", "Wul" };
    static readonly string[] Middles = { "a", "e", "i", "o", "u", "ae", "ia", "or", "an", "ir" };
    static readonly string[] Ends = { "d", "dor", "gar", "is", "ith", "mar", "n", "ric", "th", "wyn" };

    public static string MakeName()
    {
        var sb = new StringBuilder();
        sb.Append(Starts[Random.Range(0, Starts.Length)]);
        if (Random.Range(0, 2) == 0)
        {
            sb.Append(Middles[Random.Range(0, Middles.Length)]);
        }
        sb.Append(Ends[Random.Range(0, Ends.Length)]);
        return sb.ToString();
    }
}
