using System;

// Licence of a card's picture and the address of its source
[Serializable]
public class CopyrightInfo
{
	public string license;
	public string url;

	public CopyrightInfo() : this(string.Empty, string.Empty)
	{
	}

	public CopyrightInfo(string license, string url)
	{
		this.license = license;
		this.url = url;
	}

	public override string ToString()
	{
		return license + "\n" + url;
	}
}
