using System;

//	One of the maker's other apps on the More screen; its image is "More" + ImageName
[Serializable]
public class MoreApp
{
	public string ImageName;
	public string AppleID;
	public string BundleIDGoogle;
	public string BundleIDAmazon;
	public string WindowsStoreBundleID;
	public string WindowsPhoneBundleID;
	public MoreApp(string I, string A, string G, string Am, string WS, string WP)
	{
		ImageName = I;
		AppleID = A;
		BundleIDGoogle = G;
		BundleIDAmazon = Am;
		WindowsStoreBundleID = WS;
		WindowsPhoneBundleID = WP;
	}
}
