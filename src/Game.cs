using System;

/// <summary>
/// To save gameplay after force quit and retrieve it back on start
/// </summary>
[Serializable]
public class Game 
{
	/// <summary>
	/// Fields that can hold a round after a force quit; the names follow the saved PlayerPrefs
	/// keys.
	/// </summary>
	public int numberOfRows;
	public int savedCurrentScore;
	public int savedHighScore;
    public int savedNumberOfCoins;
	public int savedNumberOfBalls;

	//Row's saved object and its values
	[Serializable]
	public class Test
	{
		/// <summary>
		/// Per-row arrays, one entry for each slot in the row.
		/// </summary>
		public int[] ObstaclesTypeOfObject;
		public int[] ObstaclesObject;
		public int[] IsObstacleActive;
		public int[] ValueOfObstacle;
		public int currentYPositionNumber;
	}
}
