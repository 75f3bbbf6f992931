/*
 * Drives the booted game's dialogs and a standalone markup browser through taps, checking the
 * rendered screen text, preferences and high-score tables. Find reads an entry's stage position
 * out of TestGame.ScreenLines, so TapOn can press whatever is drawn there. Only the buttons that
 * open dialogs from the score and control bars are tapped at fixed positions. Several tests
 * restart the game to show that options, saved games and high scores are persisted. The browser
 * tests put a BrowserFContainer straight onto the stage and inspect its visible labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTests
{
	// The stage position of the first visible entry that starts with the given text, e.g.
	// "label \"OPTIONS\"" or "sprite page_next".
	static Vector2 Find(string entry)
	{
		// Appending " (" makes the entry match up to the coordinates, so "sprite page_indicator"
		// does not also match "sprite page_indicator_current".
		string line = TestGame.ScreenLines(entry + " (").FirstOrDefault();
		if (line == null) throw new Exception("not on screen: " + entry + "\n" + Player.ScreenText());
		// Reads from the last '(' so that text containing a bracket earlier on still parses. The
		// invariant culture keeps '.' as the decimal point even while the de-DE test runs.
		string[] xy = line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')').Split(',');
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}

	static void TapOn(string entry)
	{
		Vector2 p = Find(entry);
		Player.Tap(p.x, p.y);
	}

	static void TapClose()
	{
		TapOn("sprite " + UIConstants.STYLE.crossElementName);
		// The half-second wait is what lets the asserts that follow find the dialog gone.
		Player.Wait(0.5f);
	}

	static void TapGears()
	{
		Player.Tap(UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x, UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y);
	}

	static int Count(string entry)
	{
		// Shares the " (" suffix with Find, so it counts exact entry names only.
		return TestGame.ScreenLines(entry + " (").Count;
	}

	[Fact]
	public void MainMenuOpensCreditsOverTheSameBackdropAndClosing()
	{
		Player.Boot();
		TapGears();
		Player.Wait(0.5f);

		string screen = Player.ScreenText();
		Assert.Contains("label \"MAIN MENU\"", screen);
		Assert.Contains("label \"INSTRUCTIONS\"", screen);
		Assert.Contains("label \"OPTIONS\"", screen);
		Assert.DoesNotContain("RESUME SAVED GAME", screen);
		Assert.Contains("sprite dialog_layer_background", screen);

		TapOn("label \"CREDITS\"");
		Player.Frame();
		screen = Player.ScreenText();
		Assert.DoesNotContain("MAIN MENU", screen);
		Assert.Contains("label \"CREDITS\"", screen);
		Assert.Contains("THANK YOU FOR PLAYING!", screen);
		Assert.Contains("label \"VERSION: 2.5 free\"", screen);
		Assert.Contains("sprite dialog_layer_background", screen);

		TapClose();
		screen = Player.ScreenText();
		// Closing credits returns to the board and not to the main menu, and it takes the shared
		// backdrop away with it.
		Assert.False(CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen());
		Assert.DoesNotContain("CREDITS", screen);
		Assert.DoesNotContain("dialog_layer_background", screen);
	}

	[Fact]
	public void InstructionsArePagedWithIndicatorsAndPageButtons()
	{
		Player.Boot();
		Player.Tap(UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x, UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y);

		string screen = Player.ScreenText();
		Assert.Contains("label \"HOW TO PLAY\"", screen);
		Assert.DoesNotContain("label \"TOWERS\"", screen);
		Assert.Equal(1, Count("sprite page_indicator_current"));
		// The current page has its own sprite, which the exact-name count excludes, hence the
		// added 1.
		int pages = 1 + Count("sprite page_indicator");
		Assert.True(pages >= 4);
		Assert.DoesNotContain("sprite page_previous", screen);

		TapOn("sprite page_next");
		screen = Player.ScreenText();
		Assert.Contains("label \"TOWERS\"", screen);
		Assert.DoesNotContain("HOW TO PLAY", screen);
		Assert.Contains("sprite page_previous", screen);

		// Already on page 2, so pages - 2 more taps reach the last page, which has no next button.
		for (int i = 2; i < pages; i++) TapOn("sprite page_next");
		screen = Player.ScreenText();
		Assert.Contains("label \"KEYS\"", screen);
		Assert.DoesNotContain("sprite page_next", screen);

		TapOn("sprite page_previous");
		Assert.Contains("sprite page_next", Player.ScreenText());
	}

	[Fact]
	public void OptionsAreWrittenAtOnceTakeEffectAndSurviveARestart()
	{
		Player.Boot();
		// On the boot screen, the button 1.5 widths left of the bar's centre opens the options
		// dialog.
		Player.Tap(UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y);
		string screen = Player.ScreenText();
		Assert.Contains("label \"VOLUME: 100%\"", screen);
		Assert.Contains("label \"ORIENTATION: AUTO\"", screen);
		// Everything but mute is on by default.
		Assert.Equal(4, Count("sprite " + UIConstants.STYLE.tickElementName));
		float titleY = Find("sprite title").y;

		TapOn("label \"MUTE SOUND\"");
		Assert.Equal(0f, AudioListener.volume);
		Vector2 volumeLabel = Find("label \"VOLUME: 100%\"");
		// Each tap left of the volume label lowers it by 10%: two taps take 100% down to 80%.
		Player.Tap(-160f, volumeLabel.y);
		Player.Tap(-160f, volumeLabel.y);
		Assert.Contains("label \"VOLUME: 80%\"", Player.ScreenText());
		TapOn("label \"DRAG AND DROP\"");
		TapOn("label \"ZOOM VIEW\"");
		// Turning zoom view off moves the title lower on the stage.
		Assert.True(Find("sprite title").y < titleY);
		Vector2 orientationLabel = Find("label \"ORIENTATION: AUTO\"");
		// A tap right of the orientation label steps it from AUTO to PORTRAIT.
		Player.Tap(160f, orientationLabel.y);
		Assert.Contains("label \"ORIENTATION: PORTRAIT\"", Player.ScreenText());
		Assert.False(Preferences.IsDragNDrop());

		// After a restart every option must come back from storage, both in the dialog and in
		// Preferences.
		Player.Restart();
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Find("sprite title").y < titleY);
		Player.Tap(UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH * 0.95f, UIConstants.CONTROL_BAR_POS.y * 0.95f);
		screen = Player.ScreenText();
		Assert.Contains("label \"VOLUME: 80%\"", screen);
		Assert.Contains("label \"ORIENTATION: PORTRAIT\"", screen);
		Assert.Equal(3, Count("sprite " + UIConstants.STYLE.tickElementName));
		Assert.False(Preferences.IsDragNDrop());
		Assert.False(Preferences.IsZoomView());
		Assert.Equal(0.8f, Preferences.GetVolume(), 3);
	}

	[Fact]
	public void PauseMenuHoldsTheGameSavesItAndTheMainMenuResumesItAfterARestart()
	{
		Player.Boot();
		TestGame.TapPlay();
		Player.Wait(1);
		TapGears();
		Assert.Contains("label \"PAUSED\"", Player.ScreenText());
		float time = CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime;
		Player.Wait(2);
		// While paused, two seconds of waiting add nothing to the game time.
		Assert.Equal(time, CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime);

		TapOn("label \"SAVE GAME\"");
		Player.Wait(0.5f);
		Assert.Contains("label \"GAME SAVED\"", Player.ScreenText());
		Assert.True(Preferences.IsSaveGamePresent());

		TapOn("label \"RESUME\"");
		Player.Wait(1);
		Assert.False(CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen());
		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime > time);

		Player.Restart();
		TapGears();
		TapOn("label \"RESUME SAVED GAME\"");
		Assert.False(CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen());
		// The resumed game's time is the saved one, within the 0.1 s that passed after saving.
		Assert.InRange(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime, time, time + 0.1f);
		Assert.Contains("label \"SCORE\"", Player.ScreenText());
	}

	[Fact]
	public void AbandoningABeatenGameEntersInitialsIntoTheLevelsTable()
	{
		// A culture whose decimal separator is the table's field separator.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE, formatting the stored time with the current culture would write a comma,
		// which is the table's field separator.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			AbandonABeatenGameAndEnterInitials();
		}
		finally
		{
			// Restored in finally so that other tests keep the culture they started with.
			CultureInfo.CurrentCulture = culture;
		}
	}

	static void AbandonABeatenGameAndEnterInitials()
	{
		Player.Boot();
		TestGame.TapPlay();
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.score = 5500;
		TapGears();
		TapOn("label \"ABANDON GAME\"");
		Player.Wait(0.5f);

		string screen = Player.ScreenText();
		Assert.Contains("label \"NEW HIGHSCORE!\"", screen);
		Assert.Contains("label \"TOTAL: 0005500\"", screen);
		// Score 5500 enters the table at rank 6, which is index 5 in the score list read back
		// below.
		Assert.Contains("label \"RANK: 6\"", screen);
		// Three initials slots, all starting at A.
		Assert.Equal(3, Count("label \"A\""));

		// Find takes the first match, so only the first slot changes: up to B, then down twice, to
		// A and then round to Z.
		TapOn("sprite " + UIConstants.STYLE.arrowUpElementName);
		TapOn("sprite " + UIConstants.STYLE.arrowDownElementName);
		TapOn("sprite " + UIConstants.STYLE.arrowDownElementName);
		screen = Player.ScreenText();
		Assert.Contains("label \"Z\"", screen);
		TapOn("label \"OK\"");
		Player.Wait(0.5f);
		Assert.False(CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen());

		HiscoreScore entry = Preferences.GetHiscoreTable(Preferences.GetSelectedLevelName()).GetScoreList()[5];
		Assert.Equal("ZAA", entry.GetName());
		Assert.Equal(5500, entry.GetScore());
		// The entry stores the game's total time, and the de-DE culture must not corrupt it.
		Assert.Equal(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime, entry.GetTime(), 3);
		Assert.Equal("ZAA", Preferences.GetPreviousInitials());

		TapOn("label \"HIGHSCORES\"");
		Player.Wait(1);
		Assert.Contains("label \"ZAA\"", Player.ScreenText());
	}

	static BrowserFContainer ShowBrowser(string markup, float width, float height)
	{
		BrowserFContainer browser = new BrowserFContainer();
		browser.SetStyle(UIConstants.STYLE);
		browser.SetDefaultFont("visitor2", 0.5f, Color.white);
		browser.SetSize(width, height, 0.1f);
		browser.SetContent(markup, true);
		// Added straight onto the stage, so ScreenText and taps reach it like any dialog.
		Futile.stage.AddChild(browser);
		return browser;
	}

	static List<FLabel> VisibleLabels(FContainer node)
	{
		return TestGame.VisibleNodes(node).OfType<FLabel>().ToList();
	}

	[Fact]
	public void BrowserWrapsWordsWithinTheWidthAndKeepsHeadingsApart()
	{
		Player.Boot();
		BrowserFContainer browser = ShowBrowser("<h1>TITLE HERE</h1><p>ONE TWO THREE FOUR FIVE SIX SEVEN EIGHT NINE TEN ELEVEN TWELVE</p>", 200, 400);

		List<FLabel> labels = VisibleLabels(browser);
		Assert.Equal("TITLE HERE", labels[0].text);
		Assert.True(labels.Count > 2);
		string text = "";
		float lastY = labels[0].y;
		for (int i = 1; i < labels.Count; i++)
		{
			FLabel label = labels[i];
			// Every wrapped line must lie between x -80 and 80 in a 200-wide browser.
			Assert.True(label.x >= -80f - 0.01f);
			Assert.True(label.x + label.textRect.width * label.scale <= 80f + 0.01f);
			Assert.True(label.y < lastY);
			Assert.False(label.text.StartsWith(" "));
			lastY = label.y;
			// Joining the lines with single spaces must give back the paragraph exactly, so
			// wrapping neither loses nor splits a word.
			text += (i > 1 ? " " : "") + label.text;
		}
		Assert.Equal("ONE TWO THREE FOUR FIVE SIX SEVEN EIGHT NINE TEN ELEVEN TWELVE", text);
		// The heading is drawn at a larger scale than body text.
		Assert.True(labels[0].scale > labels[1].scale);

		// Self-closing tags are empty elements, and an include that yields no tags leaves none.
		browser.RemoveFromContainer();
		browser = ShowBrowser("<h1/><p/><p>AFTER</p>", 200, 400);
		Assert.Equal("AFTER", VisibleLabels(browser).Single().text);
		browser.RemoveFromContainer();
		browser = ShowBrowser("<include classname=\"Nowhere\"/>", 200, 400);
		Assert.Empty(VisibleLabels(browser));
	}

	[Fact]
	public void BrowserCreatesPageletsByClassnameConfiguredFromTheirAttributes()
	{
		Player.Boot();
		BrowserFContainer browser = ShowBrowser("<p>ABOVE</p><pagelet classname=\"Daldenix.CyberspaceDefenderCheckboxPagelet\" name=\"box\" label=\"SOUND\" width=\"80\" style=\"top_left\"/>", 200, 400);
		CheckboxPagelet checkbox = TestGame.VisibleNodes(browser).OfType<CheckboxPagelet>().Single();
		Assert.Equal("box", checkbox.GetName());
		// The width attribute sets its drawn size once scaled; with style top_left it sits at x
		// -40.
		Assert.Equal(80f, checkbox.GetWidth() * checkbox.scale, 3);
		Assert.Equal(-40f, checkbox.x, 3);
		Assert.True(checkbox.y < Find("label \"ABOVE\"").y);
		Assert.Contains("label \"SOUND\"", Player.ScreenText());

		Assert.False(checkbox.IsTicked());
		// Tapping its label toggles the box and draws the tick.
		TapOn("label \"SOUND\"");
		Assert.True(checkbox.IsTicked());
		Assert.Contains("sprite " + UIConstants.STYLE.tickElementName, Player.ScreenText());
	}

	[Fact]
	public void BrowserStartsANewPageAtAPageBreakAndWhenThePageIsFull()
	{
		Player.Boot();
		BrowserFContainer browser = ShowBrowser("<p>FIRST</p><pbr/><p>SECOND</p>", 200, 400);
		string screen = Player.ScreenText();
		Assert.Contains("label \"FIRST\"", screen);
		Assert.DoesNotContain("SECOND", screen);
		// One indicator that is not current means two pages in all.
		Assert.Equal(1, Count("sprite page_indicator"));
		TapOn("sprite page_next");
		Assert.Contains("label \"SECOND\"", Player.ScreenText());
		browser.RemoveFromContainer();

		// A page break at the top of a page and a trailing one add no empty page.
		string lines = "<pbr/>";
		for (int i = 0; i < 30; i++) lines += "<p>LINE" + i + "</p>";
		browser = ShowBrowser(lines + "<pbr/>", 200, 100);
		List<FLabel> labels = VisibleLabels(browser);
		Assert.Equal("LINE0", labels[0].text);
		// At height 100 every label stays at or above y -40, and overflow goes onto later pages.
		foreach (FLabel label in labels) Assert.True(label.y >= -40f - 0.01f);
		screen = Player.ScreenText();
		int pages = 1 + Count("sprite page_indicator");
		Assert.True(pages > 2);
		int shown = labels.Count;
		for (int i = 1; i < pages; i++)
		{
			TapOn("sprite page_next");
			shown += VisibleLabels(browser).Count;
		}
		// Across all pages each line appears exactly once. The leading break added no page, since
		// LINE0 comes first. LINE29 still being on screen after the last tap shows that the
		// trailing break added no empty page.
		Assert.Equal(30, shown);
		Assert.Contains("label \"LINE29\"", Player.ScreenText());
	}
}
