/*
 * Photon chat parameter byte keys, numbered by position from Guid at zero to Stars at 21.
 */
namespace ChatServiceLayer.Photon
{
	public enum ChatParameterCode : byte
	{
		Guid,
		ChannelType,
		Text,
		ChannelName,
		Language,
		Sender,
		IsDeveloper,
		Level,
		Receiver,
		Date,
		Type,
		Added,
		Duration,
		Team,
		TeamOnly,
		IsMod,
		IsAdmin,
		Result,
		UserNames,
		IsEnemy,
		League,
		Stars
	}
}
