using System;
using UnityEngine;

[Serializable]
public class StudyCardInfo
{
	public string resName;
	public string examCategory;
	public Vector3 scaleFactor = new Vector3(0f, 0f, 1f);	// x, y: shift of the picture (part of the screen), z: its size
	public CopyrightInfo imageCopyright = new CopyrightInfo();
	public DemoCardInfo demoCardInfo = new DemoCardInfo();
	string defaultName;

	public StudyCardInfo()
	{
	}

	public StudyCardInfo(string name, string resName)
	{
		this.name = name;
		this.resName = resName;
	}

	// the card's name in the current language (section "Cards", by resName), else the given name or text key
	public string name
	{
		get { return Language.Get(resName, "Cards", null) ?? Language.Get(defaultName); }
		set { defaultName = value; }
	}

	// a card is shown in the languages that name it
	public bool IsCardAvailableForCurrentLanguage
	{
		get { return Language.Get(resName, "Cards", null) != null; }
	}
}
