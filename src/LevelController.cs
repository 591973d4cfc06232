using UnityEngine;

public class LevelController : MonoBehaviour {
	public int[,] mapArray = new int[45, 45];
	public int[,] wallArray = new int[45, 45];
	public bool canBuild;
	public bool fullUpdating;
	public bool gameOver;
	public bool gameVictory;
	public void raRightButtonClick () { }
	public void raWallsCorrection () { }
	public void raClearFillLayer () { }
	public void raClearWallsLayer (float x, float y) { }
	public void raRandomizeTetris (int difficult) { }
	public void raClearRuins () { }
	public void raNavigateCannons (bool on) { }
	public void raEnableShips (bool on) { }
	public void raRedrawWalls (int x, int y, int radius) { }
	public void raReHealtCannons () { }
	public void raSmallButtonClick (int button) { }
	public void raGoToMainMenu () { }
}
