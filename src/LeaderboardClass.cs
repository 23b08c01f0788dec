using System;

[Serializable]
public class LeaderboardClass
{
	public string Name;
	public string ID;
	public string GameServicesID;
	public bool Invisible;
	public bool GameCenterOnly;
	//	The best score, read from Saver by InitializeLeaderboards
	public int Score;
	public LeaderboardClass(string N, string I, string G, bool Inv, bool GC)
	{
		Name = N;
		ID = I;
		GameServicesID = G;
		Invisible = Inv;
		GameCenterOnly = GC;
	}
}
