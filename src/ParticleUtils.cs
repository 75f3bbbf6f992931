using UnityEngine;

public class ParticleUtils {
	/// <summary>
	/// Distance in units between the points along an edge that get wisps.
	/// </summary>
	protected static float EDGE_WISP_SPACING = 8f;

	/// <summary>
	/// Puts count wisps at each point spaced EDGE_WISP_SPACING apart round the four edges of the
	/// rect.
	/// </summary>
	public static void AddWispsAlongEdges(Rect rect, int count) {
		int stepsX = (int)System.Math.Ceiling(rect.width / EDGE_WISP_SPACING);
		int stepsY = (int)System.Math.Ceiling(rect.height / EDGE_WISP_SPACING);
		for (int i = 0; i < stepsX; i++) {
			float x = rect.xMin + rect.width * i / stepsX;
			WispManager.INSTANCE.AddWisps(count, x, rect.yMin, 0, 0, 0.5f);
			WispManager.INSTANCE.AddWisps(count, rect.xMax - (x - rect.xMin), rect.yMax, 0, 0, 0.5f);
		}
		for (int i = 0; i < stepsY; i++) {
			float y = rect.yMin + rect.height * i / stepsY;
			WispManager.INSTANCE.AddWisps(count, rect.xMax, y, 0, 0, 0.5f);
			WispManager.INSTANCE.AddWisps(count, rect.xMin, rect.yMax - (y - rect.yMin), 0, 0, 0.5f);
		}
	}

	/// <summary>
	/// A pop where the creep died and a few wisps round it, both sized by scale.
	/// </summary>
	public static void AddCreepDeathParticles(float x, float y, float scale) {
		PopManager.INSTANCE.AddPop(x, y, scale);
		WispManager.INSTANCE.AddWisps(4, x, y, UIConstants.BOARD_TILE_SIZE * scale, UIConstants.BOARD_TILE_SIZE * scale, scale);
	}
}
