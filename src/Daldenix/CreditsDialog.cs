using UnityEngine;

namespace Daldenix
{
	public class CreditsDialog : CyberspaceDefenderDialog
	{
		/// <summary>
		/// Builds the credits dialog and adds a version label near its bottom.
		/// </summary>
		public CreditsDialog() : base("CREDITS", "dialogs/credits")
		{
			// The label reads "VERSION: 2.5 free".
			string currentReleaseResourceVersion = "2.5";
			currentReleaseResourceVersion += " free";
			FLabel releaseResourcesLabel = new FLabel(UIConstants.STYLE.fontNameBoldItalic, "VERSION: " + currentReleaseResourceVersion);
			// With anchorY set to 0 the label's bottom edge sits at y = -220.
			releaseResourcesLabel.anchorY = 0;
			releaseResourcesLabel.y = -220;
			releaseResourcesLabel.color = UIConstants.STYLE.color;
			releaseResourcesLabel.scale = UIConstants.STYLE.defaultLabelScale * 0.6f;
			AddChild(releaseResourcesLabel);
		}
	}
}
