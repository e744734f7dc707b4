/// <summary>
/// Immutable value holding a translation key, formatting and unit, compared by content.
/// </summary>
public sealed record HelpContext(string TranslationKey, string Formatting, string Unit);
