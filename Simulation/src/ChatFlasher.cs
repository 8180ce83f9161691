using UnityEngine;

/// <summary>
/// Sits on a chat tab: shows the tab's label and, while flashing, blinks the tab's colour between
/// the flash colour and its normal colour.
/// </summary>
public sealed class ChatFlasher : MonoBehaviour
{
    public UILabel label;

    public UIWidget background;

    public Color flashColor = Color.white;

    public float flashPeriod = 0.5f;

    private Color normalColor = Color.gray;

    private bool flashing;

    internal void SetLabel(string text)
    {
        label.text = text;
    }

    internal void ShouldFlash(bool flash)
    {
        flashing = flash;
        background.color = normalColor;
    }

    internal void SetNormalColor(Color color)
    {
        normalColor = color;
        if (!flashing)
        {
            background.color = color;
        }
    }

    private void Update()
    {
        if (flashing)
        {
            bool lit = Time.time % flashPeriod < flashPeriod * 0.5f;
            background.color = lit ? flashColor : normalColor;
        }
    }
}
