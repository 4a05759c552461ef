namespace com.torvinex.wolf.model
{
	/// <summary>A player's standing in a ranking.</summary>
	public class PlayerRankingModel
	{
		/// <summary>A position and the score that earned it.</summary>
		public struct Ranking
		{
			public int position;
			public int score;
		}
	}
}
