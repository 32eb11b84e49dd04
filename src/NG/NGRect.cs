/*
 * Mutable float rectangle used by NGGUI.Layout. Its + and - operators combine two rects component
 * by component, size included, and return a new instance.
 */
using UnityEngine;

namespace NG {
	public class NGRect
	{
		public float x, y;
		public float width, height;

		public NGRect ()
		{
			x = 0; y = 0;
			width = 0; height = 0;
		}

		public NGRect (float x, float y, float width, float height) 
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		
		/*****************************************************
		 * 연산자 오버로딩 함수
		 * *****************************************************/
		public static NGRect operator + (NGRect r1, NGRect r2) {
			// All four fields are added, so (1, 2, 3, 4) + (1, 1, 1, 1) gives (2, 3, 4, 5).
			return new NGRect (r1.x + r2.x, r1.y + r2.y, r1.width + r2.width, r1.height + r2.height);
		}

		public static NGRect operator - (NGRect r1, NGRect r2) {
			return new NGRect (r1.x - r2.x, r1.y - r2.y, r1.width - r2.width, r1.height - r2.height);
		}
	}
}
