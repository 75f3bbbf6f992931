using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (the behaviour, the stage, the preferences), so tests run one at a time,
// each starting with Player.Boot().
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Steps and looks that the tests share.</summary>
static class TestGame
{
	/// <summary>PLAY on the level-select control bar, then a frame for the game screen.</summary>
	public static void TapPlay()
	{
		Player.Tap(UIConstants.CONTROL_BAR_POS.x + UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y);
		Player.Frame();
	}

	/// <summary>The lines of the `screen` listing that start with the given text.</summary>
	public static List<string> ScreenLines(string start)
	{
		return Player.ScreenText().Split('\n').Where(line => line.StartsWith(start)).ToList();
	}

	/// <summary>Every visible node under the container, in draw order.</summary>
	public static List<FNode> VisibleNodes(FContainer container)
	{
		List<FNode> nodes = new List<FNode>();
		for (int i = 0; i < container.GetChildCount(); i++)
		{
			FNode child = container.GetChildAt(i);
			if (!child.isVisible) continue;
			nodes.Add(child);
			if (child is FContainer) nodes.AddRange(VisibleNodes((FContainer)child));
		}
		return nodes;
	}
}
