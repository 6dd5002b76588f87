/// <summary>
/// The game's languages. Their integer values are the dropdowns' option order and the column of
/// each language in the language CSV.
/// </summary>
public enum Langage
{
    English,
    Japanese
}
