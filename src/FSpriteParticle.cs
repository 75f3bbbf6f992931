/// <summary>
/// A particle drawn as one sprite. Its age counts up from Start; a maxAge of 0 means it never
/// dies of age.
/// </summary>
public class FSpriteParticle : Particle {
	protected FSprite _sprite;
	protected float maxAge = 0;
	protected float age = 0;

	public FSpriteParticle(string elementName) {
		_sprite = new FSprite(elementName);
	}

	public FSprite sprite {
		get { return _sprite; }
	}

	public virtual void Start() {
		age = 0;
	}

	public virtual void Update(float seconds) {
		age += seconds;
	}

	public float GetMaxAge() {
		return maxAge;
	}

	public void SetMaxAge(float maxAge) {
		this.maxAge = maxAge;
	}

	public float GetAge() {
		return age;
	}

	public void SetAge(float age) {
		this.age = age;
	}

	public virtual float GetAgeFraction() {
		if (maxAge == 0)
			return 0f;
		return age / maxAge;
	}

	public virtual bool IsAlive() {
		return maxAge == 0 || age < maxAge;
	}
}
