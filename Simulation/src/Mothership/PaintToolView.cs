using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The paint tool's palette panel: it shows the palette's colours, marks the selected one and
    /// the slots locked without premium, and hands itself to the palette selection at its start.
    /// </summary>
    internal sealed class PaintToolView : MonoBehaviour
    {
        public UISprite[] colourSwatches;
        public GameObject[] premiumLocks;
        public GameObject selectionMarker;

        [Inject]
        internal PaletteSelectionController PaletteSelection { private get; set; }

        void Start()
        {
            PaletteSelection.SetPaintToolView(this);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public bool IsActive()
        {
            return gameObject.activeSelf;
        }

        public void SetCurrentPalette(ColorPaletteData palette)
        {
            for (int i = 0; i < colourSwatches.Length && i < palette.Count(); i++)
                colourSwatches[i].color = palette[i].diffuse;
        }

        public void SetCurrentColor(byte paletteId)
        {
            if (paletteId < colourSwatches.Length)
                selectionMarker.transform.position = colourSwatches[paletteId].transform.position;
        }

        public void SetPremiumLocked(bool premium)
        {
            for (int i = 0; i < premiumLocks.Length; i++)
                premiumLocks[i].SetActive(!premium);
        }
    }
}
