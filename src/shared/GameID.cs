namespace com.galdeno.santaquest.shared
{

/// <summary>
/// The six mini-games; GameIDUtils maps each to its scene, leaderboard and played-game achievement.
/// </summary>
public enum GameID
{
	PorridgeEating,
	CandyCaneWalking,
	SantaDancing,
	ReindeerRiding,
	SledSliding,
	PresentStacking
}

}
