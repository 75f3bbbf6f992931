/*
 * One line of laid-out text, with its bounds, letter count and letter quads.
 */
using UnityEngine;

public struct FLetterQuadLine
{
	public Rect bounds;
	public int letterCount;
	public FLetterQuad[] quads;
}
