/*
 * Shows a text string over an optional background texture. When that texture is present it also
 * acts as a button that invokes function. The text is drawn with a copy of the given style whose
 * font size is scaled by NGG.GetRatio(), and is masked with asterisks when pw is set. The text
 * changes only through ChangeText.
 */
using UnityEngine;
using NG;

public class NGEdit : NGElement {
	public delegate void delegateResult (NGElement element);
	public delegateResult function;

	private string text;
	private GUIStyle gs;
	private bool pw;

	public NGEdit (NGGUI.LAYOUT layout, Rect rect, string textureName, string text, GUIStyle gs, delegateResult function = null, bool pw = false, bool debug = false) : base (layout, rect, textureName, debug) {
		this.function = function;
		this.text = text;
		this.gs = gs;
		this.pw = pw;
	}

	public void ChangeText (string text) {
		this.text = text;
	}

	public string GetText () {
		return this.text;
	}

	public override void DrawMe (bool showLog = false) {
		if (!show)
			return;

		if (texture != null) {
			NGG.DrawTextureRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(), texture);
			if (NGG.ButtonRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(), null) && function != null)
				function (this);
		}
		
		// Scaling a copy keeps the caller's shared GUIStyle unchanged. A font size of 20 with a
		// ratio of 1.5 becomes 30, and the cast truncates fractions.
		GUIStyle gsRatio = new GUIStyle (gs);

		float ratio = NGG.GetRatio ();
		gsRatio.fontSize = (int)(gs.fontSize * ratio);

		string showText = text;
		// The mask keeps the text's length, so "abc" is shown as "***".
		if (pw) {
			showText = string.Empty;
			for (int i=0;i<text.Length;i++) {
				showText += "*";
			}
		}

		// The label is inset by 20 horizontally and 14 vertically, each multiplied by the ratio,
		// from the element's resolved top-left.
		NGG.LabelRatio (NGGUI.LAYOUT.LayoutLT, new Rect (GetPosition().x + 20.0f * ratio, GetPosition().y + 14.0f * ratio, GetPosition().width, GetPosition().height), showText, gsRatio);
	}
}
