/// <summary>
/// Draws the EdsConsole messages on every GUI pass as stacked labels, with the oldest at the top.
/// </summary>
[UnityEngine.AddComponentMenu("Network/Utilities/EdsConsole")]
public sealed class EdsConsoleRender : UnityEngine.MonoBehaviour
{
    public int lineHeight;

    public UnityEngine.Vector2 position;

    public UnityEngine.Vector2 size;

    public EdsConsoleRender()
    {
        this.lineHeight = 16;
        this.position = new UnityEngine.Vector2(300f, 0f);
        this.size = new UnityEngine.Vector2(400f, 200f);
        return;
    }

    private void OnGUI()
    {

        System.Collections.ObjectModel.ReadOnlyCollection<string> data = EdsConsole.GetData();
        int count = data.Count;

        for (int i = 0; i < count; i = 1 + i)
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(this.position.x, this.position.y + (float)(this.lineHeight * i), this.size.x, this.size.y), data[i]);
        }

        return;
    }
}
