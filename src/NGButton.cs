using UnityEngine;
using NG;

/// <summary>
/// Clickable element that draws its normal texture, or its disabled texture when disabled, at its
/// laid-out position. It calls function when the invisible button over rtArea reports a click. By
/// default rtArea equals the drawn rect, and a separate hit area can be passed in instead.
/// </summary>
public class NGButton : NGElement {
	public delegate void delegateResult (NGElement element);
	public delegateResult function;

	public Rect rtArea;

	protected Texture textureDisable;

	protected bool enable = true;
	public NGButton () {}

	public NGButton (NGGUI.LAYOUT layout, Rect rect, string textureName, delegateResult function, bool debug = false) : base (layout, rect, textureName, debug) {
		this.function = function;
		// This reads this.rect after the base constructor has run, so a zero width is already
		// replaced by the texture's size.
		this.rtArea = this.rect;
	}

	public NGButton (NGGUI.LAYOUT layout, Rect rect, string textureName, string textureDisableName, delegateResult function, bool debug = false) : base (layout, rect, textureName, debug) {
		this.function = function;
		this.rtArea = this.rect;
		this.textureDisable = (Texture2D)Resources.Load (textureDisableName, typeof (Texture2D));
	}

	/// <summary>
	/// rtArea is laid out with the element's own anchor and parent, the same way as rect, so it is
	/// positioned on its own and not offset from rect.
	/// </summary>
	public NGButton (NGGUI.LAYOUT layout, Rect rect, Rect rtArea, string textureName, delegateResult function) : base (layout, rect, textureName, false) {
		this.function = function;
		this.rtArea = rtArea;
	}

	public void Enable (bool enable) {
		this.enable = enable;
	}
	
	public override void DrawMe (bool showLog = false) {
		if (!show)
			return;

		if (showLog) {
			Debug.Log ("rect = " + rect.ToString());
			Debug.Log ("rtArea = " + rtArea.ToString());
		}

		// Both branches run ButtonRatio, but the callback condition also checks enable, so in the
		// disabled branch a click can't fire function.
		if (enable) {
			NGG.DrawTextureRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(), texture);
			if (NGG.ButtonRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(rtArea), null) && function != null && enable)
				function (this);
		} else {
			NGG.DrawTextureRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(), textureDisable);
			if (NGG.ButtonRatio (NGGUI.LAYOUT.LayoutLT, GetPosition(rtArea), null) && function != null && enable)
				function (this);
		}
	}
}
