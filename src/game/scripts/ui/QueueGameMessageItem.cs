/// <summary>
/// Data for one queued game message: kind, place, colour, lines, icon.
/// </summary>
public class QueueGameMessageItem
{
	public UiGameInterface.eMsgType type;
	public UiGameInterface.eMsgPosition location;
	public UiFxTitleMessage.eTypeColor color;
	public string[] messageLines;
	public string iconFileNameDisplay;
}
