// Stand-in for the RevMob ad service: a started session makes links, and opening one writes a line.
using System;
using System.Collections.Generic;

public class RevMob
{
	private string _appId;

	public static RevMob Start(Dictionary<string, string> appIds)
	{
		RevMob revmob = new RevMob();
		revmob._appId = appIds["Android"];
		return revmob;
	}

	public RevMobLink CreateLink()
	{
		return new RevMobLink(_appId);
	}
}

public class RevMobLink
{
	private string _appId;

	internal RevMobLink(string appId)
	{
		_appId = appId;
	}

	public void Open()
	{
		Console.Error.WriteLine("ad: RevMob link of " + _appId + " opened");
	}
}
