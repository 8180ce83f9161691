using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// The loadout screen's panel: its weapon slots, the placing cursor, the highlight and the delete
/// confirmation. It hands itself to the screen at its start; the move buttons move the highlighted
/// weapon one slot left or right, the delete button asks to delete it, and the dialogue buttons go
/// to the screen.
/// </summary>
public sealed class WeaponReorderView : MonoBehaviour, IChainListener
{
    public WeaponReorderButton[] buttons;
    public WeaponReorderCursor weaponCursor;
    public GameObject highlight;
    public GameObject confirmDeleteDialog;
    public UILabel confirmDeleteTitle;

    [Inject]
    internal WeaponReorderScreen Screen { private get; set; }

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].view = this;

        Screen.SetView(this);
        Hide();
    }

    public void Listen(object message)
    {
        if (!(message is ButtonType))
            return;

        ButtonType buttonType = (ButtonType)message;
        switch (buttonType)
        {
            case ButtonType.WeaponReorderMoveLeft:
                Move(-1);
                break;
            case ButtonType.WeaponReorderMoveRight:
                Move(1);
                break;
            case ButtonType.WeaponReorderDelete:
                if (_highlighted != null && _highlighted.buttonState == WeaponReorderButton.ButtonState.Select)
                {
                    _highlighted.buttonState = WeaponReorderButton.ButtonState.Delete;
                    Screen.HandleSlotClick(_highlighted);
                }
                break;
            default:
                Screen.HandleButton(buttonType);
                break;
        }
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal bool IsActive()
    {
        return gameObject.activeSelf;
    }

    internal void ShowConfirmDeleteDialog(string title)
    {
        confirmDeleteTitle.text = title;
        confirmDeleteDialog.SetActive(true);
    }

    internal void HideConfirmDeleteDialog()
    {
        confirmDeleteDialog.SetActive(false);
    }

    internal void HighlightButton(GameObject button)
    {
        highlight.transform.position = button.transform.position;
        _highlighted = button.GetComponent<WeaponReorderButton>();
    }

    void Move(int step)
    {
        if (_highlighted == null || _highlighted.buttonState != WeaponReorderButton.ButtonState.Select)
            return;

        int target = _highlighted.index + step;
        if (target < 0 || target >= buttons.Length)
            return;

        _highlighted.newIndex = target;
        _highlighted.buttonState = WeaponReorderButton.ButtonState.Move;
        Screen.HandleSlotClick(_highlighted);
    }

    WeaponReorderButton _highlighted;
}
