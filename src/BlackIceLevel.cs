using UnityEngine;

/// <summary>
/// BlackIceLevel starts with a Black Ice tower, which no shop sells, standing in the middle of the
/// board.
/// </summary>
public class BlackIceLevel : BaseLevel
{
	public BlackIceLevel() : base() {
		name = Levels.BLACK_ICE_LEVEL_NAME;
		
		// Waves and tower counts come unchanged from the base level.
		board = new BlackIceBoard();
	}
	
	/// <summary>
	/// The board's unbuildable ring leaves one 2x2 spot at (9,9), and the tower is placed there.
	/// A restored game has it among the saved towers instead.
	/// </summary>
	public override void Start() {
		base.Start();
		
		Tower blackIceTower = new BlackIceTower();
		blackIceTower.SetPosition(9, 9);
		board.AddTower(blackIceTower);
	}
}
