// MonoDevelop C# source file

using UnityEngine;
using System.Collections;

public class PrecacheFont : MonoBehaviour {
	public Font theFont;
	public int size;
	public FontStyle style;
	
	/// <summary>
	/// Glyphs rendered into the font texture up front so the first floating label does not stall
	/// while they are generated.
	/// </summary>
	private static readonly string kPrecacheFontGlyphsString = "+1";
	
	void Awake () {
	  StartCoroutine(PrecacheFontGlyphs(theFont, size, style, kPrecacheFontGlyphsString));
	}
	
	// Precache glyphs
	private IEnumerator PrecacheFontGlyphs (Font font, int fontSize, FontStyle style, string glyphs) {
	  // Request glyphs one at a time, giving time between to allow things to run fluidly
	  for (int index = 0; index < glyphs.Length; index++) {
		font.RequestCharactersInTexture (glyphs[index].ToString(), fontSize, style);
		// One glyph per frame spreads the texture work out.
		yield return null;
	  }
	}
	
	void OnGUI () {
	
	}
}
