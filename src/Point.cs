/// <summary>
/// A tile position on the board, x across and y down.
/// </summary>
public class Point : Serializable
{
	public int x;
	public int y;
	
	protected int _serialUID;
	
	public Point()
	{
	}
	
	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public void set(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
// <Serializable>

	public int serialUID
	{
		get{return _serialUID;}
		set{_serialUID = value;}
	}

	public virtual void Save(Serializer serializer, string keyPrefix)
	{
		serializer.SaveInt(keyPrefix, "x", x);
		serializer.SaveInt(keyPrefix, "y", y);
	}
	public virtual void Load(Serializer serializer, string keyPrefix)
	{
		x = serializer.LoadInt(keyPrefix, "x");
		y = serializer.LoadInt(keyPrefix, "y");
	}
// </Serializable>
}
