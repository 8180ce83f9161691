/*
 * Reminds the player to validate the email address given earlier. It works as the capture
 * dialogue does: a submitted address is sent again for validation.
 */
namespace Login
{
	public class EmailReminderDialog : EmailCaptureDialog
	{
	}
}
