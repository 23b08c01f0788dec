//	The store the Android build is for, read from Resources/Evbebex/AndroidStorefront by Menus.AndroidStorefront()
public enum AndroidStorefronts
{
	Google,
	Amazon
}
