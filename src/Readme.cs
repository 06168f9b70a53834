/*
 * A ScriptableObject holding an icon, a title, link-bearing text sections and a loadedLayout flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Readme : ScriptableObject {
	public Texture2D icon;
	public string title;

	[Serializable]
	public class Section {
		public string heading, text, linkText, url;
	}

	public Section[] sections;

	public bool loadedLayout;
}
