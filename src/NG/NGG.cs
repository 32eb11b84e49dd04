using UnityEngine;

namespace NG
{
	/// <summary>
	/// The NG GUI's drawing through GUI: rects are given in the design size and scaled by the ratio of
	/// the screen to it.
	/// </summary>
	public class NGG {
		public const float designWidth = 1280f;

		public static float GetRatio ()
		{
			return Screen.width / designWidth;
		}

		static Rect ToScreen (NGGUI.LAYOUT layout, Rect rect)
		{
			float ratio = GetRatio ();
			NGRect r = NGGUI.Layout (layout, new NGRect (rect.x, rect.y, rect.width, rect.height), new NGSize (Screen.width / ratio, Screen.height / ratio));
			return new Rect (r.x * ratio, r.y * ratio, r.width * ratio, r.height * ratio);
		}

		public static void DrawTextureRatio (NGGUI.LAYOUT layout, Rect rect, Texture texture)
		{
			if (texture != null)
				GUI.DrawTexture (ToScreen (layout, rect), texture);
		}

		public static bool ButtonRatio (NGGUI.LAYOUT layout, Rect rect, Texture texture)
		{
			return GUI.Button (ToScreen (layout, rect), texture, new GUIStyle ());
		}

		public static void LabelRatio (NGGUI.LAYOUT layout, Rect rect, string text, GUIStyle style)
		{
			GUI.Label (ToScreen (layout, rect), text, style);
		}
	}
}
