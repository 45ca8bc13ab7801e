/*
 * Holds a string together with a cached unscaled draw width and, when a font lacks some of its
 * characters, a replacement string to draw instead. SetText clears both caches.
 * EnsureDrawableByFont rebuilds the replacement and the width for a given font, and
 * UpdateDrawWidth measures whichever string GetTextForDrawing would return. The extension class
 * gives null-tolerant reads and comparisons on Text.
 */
namespace Engine
{
  public class TextContainer
  {
    #region VARIABLES

    public string Text { get; private set; }

    /// <summary>
    /// Null means the width has not been measured for the current text and font; SetText, and
    /// UpdateDrawWidth with a null font, reset it.
    /// </summary>
    public float? DrawWidthUnscaled;
    private string _textForDrawing;

    #endregion
    
    #region CONSTRUCTORS

    public TextContainer()
    {
    }

    public TextContainer(string text)
    {
      Text = text;
    }

    /// <summary>
    /// Only Text is copied, so the width and replacement must be rebuilt for the copy; a null
    /// source gives null Text.
    /// </summary>
    public TextContainer(TextContainer tc)
    {
      Text = tc?.Text;
    }

    #endregion

    #region SET

    public void SetText(string text)
    {
      Text = text;
      DrawWidthUnscaled = null;
      _textForDrawing = null;
    }

    #endregion

    #region LENGTH

    public float? UpdateDrawWidth(Font font)
    {
      if (font == null)
      {
        DrawWidthUnscaled = null;
        return null;
      }
      if (_textForDrawing != null)
      {
        DrawWidthUnscaled = font.GetStringWidth(_textForDrawing, false);
        return DrawWidthUnscaled;
      }
      DrawWidthUnscaled = font.GetStringWidth(Text, false);
      return DrawWidthUnscaled;
    }

    #endregion

    #region ENSURE_DRAWABLE

    public void EnsureDrawableByFont(Font font, bool showErrorIfHasUnsupportedCharacters)
    {
      // Cleared first so that a replacement from an earlier text or font does not carry over. When
      // no characters are unsupported, the method returns before measuring and leaves
      // DrawWidthUnscaled as it was.
      _textForDrawing = null;
      if (font == null) { return; }
      if (Text == null) { return; }
      if (!font.DoesStringContainUnsupporterCharacters(Text)) { return; }
      if (showErrorIfHasUnsupportedCharacters) { Log.Error("Text has unsupported characters: " + Text); }
      _textForDrawing = font.ReplaceUnsupporterCharactersInString(Text);
      // A replacement identical to Text is dropped so that GetTextForDrawing returns Text itself;
      // the width is then measured from whichever string remains.
      if (_textForDrawing != null && _textForDrawing.Is(Text)) { _textForDrawing = null; }
      UpdateDrawWidth(font);
    }

    #endregion

    #region CONVERSION

    public string GetTextForDrawing()
    {
      if (_textForDrawing != null) { return _textForDrawing; }
      return Text;
    }

    #endregion

    #region TO_STRING

    public override string ToString()
    {
      return Text;
    }

    #endregion
  }

  public static class TextContainerExtenstions
  {
    #region SIZE

    public static string GetTextOrNull(this TextContainer te)
    {
      if (te == null) { return null; }
      return te.Text;
    }

    /// <summary>
    /// Also returns 0 when the container exists but its Text is null.
    /// </summary>
    public static int GetTextLengthOrZero(this TextContainer te)
    {
      if (te == null) { return 0; }
      if (te.Text == null) { return 0; }
      return te.Text.Length;
    }

    public static bool IsEmpty(this TextContainer te)
    {
      if (te == null) { return true; }
      return te.Text.IsEmpty();
    }

    public static bool HasContent(this TextContainer te)
    {
      if (te == null) { return false; }
      return te.Text.HasContent();
    }

    #endregion

    #region COMPARE

    /// <summary>
    /// Both sides must be non-null, so two null containers do not compare equal.
    /// </summary>
    public static bool Is(this TextContainer te, TextContainer other)
    {
      if (te == null) { return false; }
      if (other == null) { return false; }
      return te.Text.Is(other.Text);
    }

    public static bool Is(this TextContainer te, string other)
    {
      if (te == null) { return false; }
      return te.Text.Is(other);
    }

    public static bool IsCaseInsensitive(this TextContainer te, string other)
    {
      if (te == null) { return false; }
      return te.Text.IsCaseInsensitive(other);
    }

    public static bool IsCaseInsensitive(this TextContainer te, TextContainer other)
    {
      if (te == null) { return false; }
      if (other == null) { return false; }
      return te.Text.IsCaseInsensitive(other.Text);
    }

    public static int CountOccurrencesOfString(this TextContainer source, string target)
    {
      if (source == null) { return 0; }
      return source.Text.CountOccurrencesOfString(target);
    }

    public static int CountOccurrencesOfString(this TextContainer source, TextContainer target)
    {
      if (source == null) { return 0; }
      if (target == null) { return 0; }
      return source.Text.CountOccurrencesOfString(target.Text);
    }

    #endregion
  }
}
