/// <summary>
/// Emoji used in notification texts, written as escapes so the files stay plain ASCII.
/// </summary>
public static class EmojiList
{
    /// <summary>
    /// U+1F381 WRAPPED PRESENT.
    /// </summary>
    public const string WrappedGift = "\U0001F381";
}
