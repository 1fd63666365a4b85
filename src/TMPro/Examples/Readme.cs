/*
 * Asset data for a sample readme: an icon, a title, sections with heading, text and link, and a
 * layout flag.
 */
using System;
using UnityEngine;

namespace TMPro.Examples {
	public class Readme : ScriptableObject {
		public Texture2D icon;
		public string title;
		public Section[] sections;
		public bool loadedLayout;

		[Serializable]
		public class Section {
			public string heading, text, linkText, url;
		}
	}
}
