// Stand-in for Futile itself (Futile, FutileParams, FScreen, the touch manager): a MonoBehaviour that
// each frame hands the frame's touches to the touch targets and then runs the update listeners of the
// nodes on stage. The stage's origin is the screen's centre; one unit is one pixel.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FutileParams
{
	public Vector2 origin;

	/// <summary>
	/// The four orientation flags are ignored in this stub; Futile uses them to set which screen
	/// orientations the game allows.
	/// </summary>
	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
	{
	}

	/// <summary>
	/// This is empty in this stub, so stage units always stay pixels, whereas Futile keeps these
	/// levels and picks the display scale and resource suffix from the screen size.
	/// </summary>
	public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
	{
	}
}

public class FScreen
{
	public float width;
	public float height;
	internal Vector2 originPixels;
}

public class Futile : MonoBehaviour
{
	private static Futile _instance;

	public static Futile instance
	{
		get
		{
			if (_instance == null) _instance = new Futile();
			return _instance;
		}
	}

	public static FStage stage;
	public static FScreen screen;
	public static FAtlasManager atlasManager;
	internal static FTouchManager touchManager = new FTouchManager();
	internal static List<FNode> updateNodes = new List<FNode>();

	/// <summary>Forgets the last run's scene (Player.Boot).</summary>
	internal static void Reset()
	{
		_instance = null;
		stage = null;
		touchManager = new FTouchManager();
		updateNodes = new List<FNode>();
	}

	public void Init(FutileParams futileParams)
	{
		screen = new FScreen();
		screen.width = Screen.width;
		screen.height = Screen.height;
		screen.originPixels = new Vector2(futileParams.origin.x * Screen.width, futileParams.origin.y * Screen.height);
		stage = new FStage();
		atlasManager = new FAtlasManager();
	}

	private void Update()
	{
		touchManager.Update();

		foreach (FNode node in updateNodes.ToArray())
		{
			if (updateNodes.Contains(node) && node.isOnStage)
			{
				node._updateHandler();
			}
		}
	}
}

internal class FTouchManager
{
	internal List<FNode> singleTargets = new List<FNode>();
	internal List<FNode> multiTargets = new List<FNode>();
	private Dictionary<int, FSingleTouchableInterface> _claims = new Dictionary<int, FSingleTouchableInterface>();

	internal void Update()
	{
		Touch[] unityTouches = Input.touches;
		if (unityTouches.Length == 0) return;

		FTouch[] touches = new FTouch[unityTouches.Length];
		for (int i = 0; i < unityTouches.Length; i++)
		{
			Touch t = unityTouches[i];
			touches[i].fingerId = t.fingerId;
			touches[i].position = t.position - Futile.screen.originPixels;
			touches[i].deltaPosition = t.deltaPosition;
			touches[i].deltaTime = t.deltaTime;
			touches[i].tapCount = t.tapCount;
			touches[i].phase = t.phase;
		}

		foreach (FTouch touch in touches)
		{
			FSingleTouchableInterface claimant;
			if (touch.phase == TouchPhase.Began)
			{
				List<FNode> drawOrder = Futile.stage.NodesInDrawOrder();
				for (int i = drawOrder.Count - 1; i >= 0; i--)
				{
					if (singleTargets.Contains(drawOrder[i]) && ((FSingleTouchableInterface)drawOrder[i]).HandleSingleTouchBegan(touch))
					{
						_claims[touch.fingerId] = (FSingleTouchableInterface)drawOrder[i];
						break;
					}
				}
			}
			else if (_claims.TryGetValue(touch.fingerId, out claimant))
			{
				if (touch.phase == TouchPhase.Moved)
				{
					claimant.HandleSingleTouchMoved(touch);
				}
				else
				{
					_claims.Remove(touch.fingerId);
					if (touch.phase == TouchPhase.Ended) claimant.HandleSingleTouchEnded(touch);
					else claimant.HandleSingleTouchCanceled(touch);
				}
			}
		}

		foreach (FNode node in multiTargets.ToArray())
		{
			if (node.isOnStage)
			{
				((FMultiTouchableInterface)node).HandleMultiTouch(touches);
			}
		}
	}
}
