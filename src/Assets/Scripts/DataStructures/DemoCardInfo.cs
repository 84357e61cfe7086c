using System;

// A card that advertises another app (its set is a demo set)
[Serializable]
public class DemoCardInfo
{
	public enum MessageKind
	{
		msgNone,	// no message of its own: the card's name
	}

	public bool isDemoCard;
	public MessageKind demoMessageKind = MessageKind.msgNone;
	public AppInfo.ID demoAppId = AppInfo.ID.NOT_DEFINED;
	public string demoResourcePath;

	public AppInfo demoAppInfo
	{
		get { return AppInfo.Get(demoAppId); }
	}

	public string GetDemoMessage(string name)
	{
		return name;
	}
}
