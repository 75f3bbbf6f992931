/*
 * Credits dialog that adds a small label whose bottom edge sits at y = -220, reading "VERSION: "
 * followed by the program's VERSION and " free".
 */
using UnityEngine;

namespace Daldenix
{
	public class CreditsDialog : CyberspaceDefenderDialog
	{
		public CreditsDialog() : base("CREDITS", "dialogs/credits")
		{
			string version = CyberspaceDefenderBehaviour.VERSION;
			version += " free";
			FLabel versionLabel = new FLabel(UIConstants.STYLE.fontNameBoldItalic, "VERSION: " + version);
			versionLabel.anchorY = 0;
			versionLabel.y = -220;
			versionLabel.color = UIConstants.STYLE.color;
			versionLabel.scale = UIConstants.STYLE.defaultLabelScale * 0.6f;
			AddChild(versionLabel);
		}
	}
}
