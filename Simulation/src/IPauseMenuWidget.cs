/// <summary>
/// The pause menu view a pause menu controller drives: opening and closing it, and the quit
/// confirmation inside it.
/// </summary>
public interface IPauseMenuWidget
{
    void Show();

    void Hide();

    bool IsActive();

    void ShowConfirmQuitDialog(bool show);
}
