/// <summary>
/// Takes the pause menu widget and handles clicks identified by ButtonType.
/// </summary>
public interface IPauseMenuController
{
	void SetWidget(IPauseMenuWidget p0);

	void Clicked(ButtonType p0);
}
