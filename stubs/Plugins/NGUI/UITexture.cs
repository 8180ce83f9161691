// Stand-in for the NGUI widget library: a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
