using System;
using Xunit;

/// <summary>The English language file read through LocalizeLanguage's own parser.</summary>
public class LocalizeTests
{
	[Fact]
	public void KeysGiveTheirEnglishText()
	{
		Fresh.Start();
		Assert.Equal("Quit the game?", Wire.Util.Localize("dialog:desc01"));
		// Extra commas in an unquoted text are joined back.
		Assert.Equal("Hello, cat. I am your informer.", Wire.Util.Localize("event00:talk00"));
		Assert.Equal(string.Empty, Wire.Util.Localize("no:such:key"));
	}

	[Fact]
	public void QuotedTextsAndLineBreaks()
	{
		Fresh.Start();
		Assert.Equal("This is the informer mission list.\nReal jobs, real treasure.", Wire.Util.Localize("tutorial01:talk00"));
		Assert.Equal("Tip: tap \"Pause\" to take a break.", Wire.Util.Localize("loading:tips10"));
		Assert.Equal("Unlock this stage?" + Environment.NewLine + "Diamonds will be spent.", Wire.Util.Localize("purchase:confirm"));
	}
}
