using System;
using UnityEngine;

//	A named text colour; GUIText names pick it by Name (see ResizeText)
[Serializable]
public class FontColors
{
	public string Name;
	public Color Col;
	public FontColors(string N, Color C)
	{
		Name = N;
		Col = C;
	}
}
