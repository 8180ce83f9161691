// Stand-in for uWebKit: a web page shown in the game. No page is fetched or drawn: it keeps its
// address, size and the input it is given, and reports a loaded address through URLChanged on the
// next frame.
using UnityEngine;

public class UWKWebView : MonoBehaviour
{
    public delegate void URLChangedDelegate(UWKWebView view, string url);

    public event URLChangedDelegate URLChanged;

    public string URL { get; private set; }

    public int Width { get; private set; }

    public int Height { get; private set; }

    public Rect DrawnAt { get; private set; }

    public Vector3 MousePosition { get; private set; }

    private string _loading;

    public static UWKWebView AddToGameObject(GameObject gameObject, string url, int maxWidth, int maxHeight)
    {
        if (Object.FindObjectOfType<UWKCore>() == null)
        {
            GameObject core = new GameObject("UWKCore");
            Object.DontDestroyOnLoad(core);
            core.AddComponent<UWKCore>();
        }
        UWKWebView view = gameObject.AddComponent<UWKWebView>();
        view.Width = maxWidth;
        view.Height = maxHeight;
        view.LoadURL(url);
        return view;
    }

    public bool Visible()
    {
        return isActiveAndEnabled;
    }

    public void LoadURL(string url)
    {
        _loading = url;
    }

    public void SetCurrentSize(int width, int height)
    {
        Width = width;
        Height = height;
    }

    public void DrawTexture(Rect position, bool alphaBlend)
    {
        DrawnAt = position;
    }

    public void ProcessMouse(Vector3 mousePos)
    {
        MousePosition = mousePos;
    }

    public void ProcessKeyboard(Event keyEvent)
    {
    }

    private void Update()
    {
        if (_loading == null)
        {
            return;
        }
        URL = _loading;
        _loading = null;
        if (URLChanged != null)
        {
            URLChanged(this, URL);
        }
    }
}
