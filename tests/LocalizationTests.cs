/*
 * Boots a scene holding only a DMLocalization, then after one frame checks its static instance, a
 * MENU text lookup and the marker text returned for a bad STORE index.
 */
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void InstanceFoundAfterAwakeGivesTableTextAndMarksBadIndex()
	{
		EngineHost.Reset();
		EngineHost.RegisterScene(0, "Localization", () => new GameObject("GUI").AddComponent<DMLocalization>());
		EngineHost.LoadScene(0);
		EngineHost.Frame();

		var loc = DMLocalization.instance;
		Assert.NotNull(loc);
		Assert.Equal("Group", loc.GetLocalizationText(DMLocalization.TABLE.MENU, 139));
		Assert.Equal("Invalid Index", loc.GetLocalizationText(DMLocalization.TABLE.STORE, 5));
	}
}
