/*
 * A component that declares only an empty, serializable FontPreset class.
 */
using UnityEngine;
using System;

public class CYEFontController : MonoBehaviour {

	[Serializable]
	public class FontPreset {
	}
}
