/*
 * Places rectangles inside a container by one of nine anchors, combining left, center or right
 * with top, center or bottom. The NGRect overload positions one rect inside a given size. The
 * public Rect overload first anchors a parent rect inside the screen size divided by
 * NGG.GetRatio(), then anchors a child rect inside that resolved parent by a second anchor. An
 * offset is added from the left or top edge, measured inward from the right or bottom edge, and
 * added to the centered position for center anchors. Width and height always pass through
 * unchanged.
 */
using UnityEngine;

namespace NG
{
	public class NGGUI {
		// 레이아웃 상수
		public enum		LAYOUT
		{
            /// <summary>
            /// In each short name the first letter is the horizontal anchor and the second is the
            /// vertical one, so LayoutRB means right-bottom.
            /// </summary>
            LayoutLT,
            LayoutLB,
            LayoutLC,
            LayoutRT,
            LayoutRB,
            LayoutRC,
            LayoutCT,
            LayoutCC,
            LayoutCB,

            /// <summary>
            /// The long names are aliases with the same underlying values, so LAYOUT.LeftTop ==
            /// LAYOUT.LayoutLT and either spelling reaches the same branch.
            /// </summary>
            LeftTop = LayoutLT,
            LeftCenter = LayoutLC,
            LeftBottom = LayoutLB,
            RightTop = LayoutRT,
            RightCenter = LayoutRC,
            RightBottom = LayoutRB,
            CenterTop = LayoutCT,
            CenterCenter = LayoutCC,
            CenterBottom = LayoutCB
		}

		/*****************************************************
		 *	덧셈, 뺄셈이 귀차나서
		 * *****************************************************/
		public static int Add (int a, int b) { return a + b; }
		public static int Sub (int a, int b) { return a - b; }

		/*****************************************************
		 *	레이아웃 함수
		 * *****************************************************/
		public static NGRect Layout (LAYOUT layoutType, NGRect rect, NGSize size)
		{
			// NGRect is a class, so rectLayout refers to the same object as rect. The branches
			// write into the passed-in instance and return it. The left-top case leaves x and y as
			// given.
			NGRect rectLayout = rect;

			// 윈도우 크기가 달라지더라도 위치가 잘 못 잡히기 때문에 윈도우 크기를 얻어서 위치를 조정함
			if (layoutType == LAYOUT.LayoutLT)
				// 왼쪽 상단 지점
			{
			}
			else if (layoutType == LAYOUT.LayoutRT)
				// 오른쪽 상단 지점
			{
                // For right anchors, x becomes the distance of the rect's right edge from the
                // container's right edge. With width 800, rect width 100 and x 10, the result is
                // 800 - 100 - 10 = 690.
                rectLayout.x = size.width - rect.width - rect.x;
			}
			else if (layoutType == LAYOUT.LayoutLB)
				// 왼쪽 하단 지점
			{
                // For bottom anchors, y is measured upward from the bottom edge. With height 600,
                // rect height 50 and y 20, the result is 530.
                rectLayout.y = size.height - rect.height - rect.y;
			}
			else if (layoutType == LAYOUT.LayoutRB)
				// 오른쪽 하단 지점
			{
                rectLayout.x = size.width - rect.width - rect.x;
                rectLayout.y = size.height - rect.height - rect.y;
			}
			else if (layoutType == LAYOUT.LayoutCT)
				// 센터 상단 지점
			{
                // For center anchors, the offset shifts the rect away from the centered spot. With
                // width 800, rect width 100 and x 10, the result is 350 + 10 = 360.
                rectLayout.x = (size.width - rect.width) * 0.5f + rect.x;
			}
			else if (layoutType == LAYOUT.LayoutCC)
				// 센터 중앙 지점
			{
                rectLayout.x = (size.width - rect.width) * 0.5f + rect.x;
                rectLayout.y = (size.height - rect.height) * 0.5f + rect.y;
			}
			else if (layoutType == LAYOUT.LayoutCB)
				// 센터 하단 지점
			{
                rectLayout.x = (size.width - rect.width) * 0.5f + rect.x;
                rectLayout.y = size.height - rect.height - rect.y;
			}
			else if (layoutType == LAYOUT.LayoutLC)
				// 왼쪽 센터 지점
			{
                rectLayout.y = (size.height - rect.height) * 0.5f + rect.y;
			}
			else if (layoutType == LAYOUT.LayoutRC)
				// 오른쪽 센터 지점
			{
                rectLayout.x = size.width - rect.width - rect.x;
                rectLayout.y = (size.height - rect.height) * 0.5f + rect.y;
			}

			return rectLayout;
		}

		public static Rect Layout (LAYOUT layoutParent, Rect rectParent, LAYOUT layout, Rect rectChild) {
			// The parent is resolved first, in logical units: screen size divided by the ratio.
			// With a 1600-pixel screen and a ratio of 2, the width becomes 800.
			Rect rectLayout = Layout (layoutParent, rectParent, new NGSize (Screen.width / NGG.GetRatio(), Screen.height / NGG.GetRatio()));
			// The child keeps its own size, and only x and y are computed, relative to the
			// parent's resolved top-left corner.
			Rect layoutRect = new Rect (0, 0, rectChild.width, rectChild.height);

			if (layout == LAYOUT.LayoutLT) {
				layoutRect.x = rectLayout.x + rectChild.x;
				layoutRect.y = rectLayout.y + rectChild.y;
			} else if (layout == LAYOUT.LayoutLC) {
				layoutRect.x = rectLayout.x + rectChild.x;
				layoutRect.y = rectLayout.y + ((rectLayout.height - rectChild.height) * 0.5f) + rectChild.y;
			} else if (layout == LAYOUT.LayoutLB) {
				layoutRect.x = rectLayout.x + rectChild.x;
				// With parent y 100, parent height 200, child height 50 and child y 10, the result
				// is 100 + 150 - 10 = 240, so the child sits 10 units above the parent's bottom.
				layoutRect.y = rectLayout.y + (rectLayout.height - rectChild.height) - rectChild.y;
			} else if (layout == LAYOUT.LayoutRT) {
				// Right-anchored children mirror the bottom case horizontally, so rectChild.x is
				// the gap from the parent's right edge.
				layoutRect.x = rectLayout.x + (rectLayout.width - rectChild.width) - rectChild.x;
				layoutRect.y = rectLayout.y + rectChild.y;
			} else if (layout == LAYOUT.LayoutRC) {
				layoutRect.x = rectLayout.x + (rectLayout.width - rectChild.width) - rectChild.x;
				layoutRect.y = rectLayout.y + ((rectLayout.height - rectChild.height) * 0.5f) + rectChild.y;
			} else if (layout == LAYOUT.LayoutRB) {
				layoutRect.x = rectLayout.x + (rectLayout.width - rectChild.width) - rectChild.x;
				layoutRect.y = rectLayout.y + (rectLayout.height - rectChild.height) - rectChild.y;
			} else if (layout == LAYOUT.LayoutCT) {
				layoutRect.x = rectLayout.x + ((rectLayout.width - rectChild.width) * 0.5f) + rectChild.x;
				layoutRect.y = rectLayout.y + rectChild.y;
			} else if (layout == LAYOUT.LayoutCC) {
				// With parent x 0, parent width 800, child width 200 and child x 0, the result is
				// 300, which centers the child.
				layoutRect.x = rectLayout.x + ((rectLayout.width - rectChild.width) * 0.5f) + rectChild.x;
				layoutRect.y = rectLayout.y + ((rectLayout.height - rectChild.height) * 0.5f) + rectChild.y;
			} else if (layout == LAYOUT.LayoutCB) {
				layoutRect.x = rectLayout.x + ((rectLayout.width - rectChild.width) * 0.5f) + rectChild.x;
				layoutRect.y = rectLayout.y + (rectLayout.height - rectChild.height) - rectChild.y;
			}

			return layoutRect;
		}
	
		/// <summary>
		/// This adapter converts a Unity Rect into a fresh NGRect, so the NGRect overload can
		/// modify it, and then converts the result back.
		/// </summary>
		private static Rect Layout (LAYOUT layout, Rect rect, NGSize size) {
			NGRect r =  Layout (layout, new NGRect(rect.x, rect.y, rect.width, rect.height), size);
				
			return new Rect (r.x, r.y, r.width, r.height);
		}
	}
}
