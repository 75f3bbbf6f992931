/// <summary>
/// One tile of a path.
/// </summary>
public class Step {
	private int x;
	private int y;
	
	public Step(int x, int y) {
		this.x = x;
		this.y = y;
	}
	
	public int getX() {
		return x;
	}
	
	public int getY() {
		return y;
	}
}
