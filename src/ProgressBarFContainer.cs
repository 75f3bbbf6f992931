/// <summary>
/// A bar drawn as one sprite whose element is picked from frameCount frames named elementPrefix
/// followed by 1 (empty) to frameCount (full).
/// </summary>
public class ProgressBarFContainer : FContainer {
	protected string elementPrefix;
	protected int frameCount;
	protected FSprite _sprite;

	public ProgressBarFContainer(string elementPrefix, int frameCount) {
		this.elementPrefix = elementPrefix;
		this.frameCount = frameCount;
		_sprite = new FSprite(elementPrefix + frameCount);
		AddChild(_sprite);
	}

	public FSprite sprite {
		get { return _sprite; }
	}

	/// <summary>
	/// The proportion is clamped to 0..1 and shows the nearest frame.
	/// </summary>
	public void SetProportion(float proportion) {
		if (proportion < 0)
			proportion = 0;
		else if (proportion > 1)
			proportion = 1;
		_sprite.SetElementByName(elementPrefix + (1 + (int)(proportion * (frameCount - 1) + 0.5f)));
	}
}
