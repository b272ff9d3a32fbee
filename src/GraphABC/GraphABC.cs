namespace GraphABC
{
  public enum BrushStyleType : int
  {
    bsSolid = 0,
    /// <summary>
    /// Used by the game so text is drawn without a background box.
    /// </summary>
    bsClear = 1,
    bsHatch = 2,
    bsGradient = 3,
    bsNone = 4,
  }

  /// <summary>
  /// Bold is 1, italic 2 and underline 4, so each combination is their sum. For example, 1+2+4
  /// gives fsBoldItalicUnderline, 7.
  /// </summary>
  public enum FontStyleType : int
  {
    fsNormal = 0,
    fsBold = 1,
    fsItalic = 2,
    fsBoldItalic = 3,
    fsUnderline = 4,
    fsBoldUnderline = 5,
    fsItalicUnderline = 6,
    fsBoldItalicUnderline = 7,
  }
}
