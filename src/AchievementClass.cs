using System;

[Serializable]
public class AchievementClass
{
	public string ID;
	public string Name;
	public string Description;
	public string GameServicesID;
	//	Percent, 0 to 100
	public float Progress;
	public bool LocalReported;
	//	Currency paid out when the achievement completes
	public int Value;
}
