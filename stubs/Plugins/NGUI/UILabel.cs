// Stand-in for the NGUI widget library: a text label. Text is laid out in a fixed-pitch font (a
// glyph is half the font size wide and the font size tall), wrapped at the label's width, to give
// the printed size.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = string.Empty;

    public int fontSize = 16;

    /// <summary>
    /// The colour of the text's shadow or outline.
    /// </summary>
    public Color effectColor = Color.black;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }

    private int CharsPerLine
    {
        get { return Mathf.Max(1, (int)(width / (fontSize * 0.5f))); }
    }

    /// <summary>
    /// The size of the text as printed: its widest line and the height of all its lines.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            if (mText.Length == 0)
            {
                return Vector2.zero;
            }
            int perLine = CharsPerLine;
            int lines = 0;
            int widest = 0;
            foreach (string line in mText.Split('\n'))
            {
                int wrapped = Mathf.Max(1, (line.Length + perLine - 1) / perLine);
                lines += wrapped;
                widest = Mathf.Max(widest, wrapped > 1 ? perLine : line.Length);
            }
            return new Vector2(widest * fontSize * 0.5f, lines * fontSize);
        }
    }

    /// <summary>
    /// How many leading characters must be cut for the text to fit on one line; 0 when it fits.
    /// </summary>
    public int CalculateOffsetToFit(string text)
    {
        return Mathf.Max(0, (text ?? string.Empty).Length - CharsPerLine);
    }
}
