/*
 * Mutable width and height pair, used by NGGUI.Layout as the container size. Its + and - operators
 * return a new size, component by component.
 */
using UnityEngine;

namespace NG {
	public class NGSize {
		public float width;	public float height;

		public NGSize () {
			width = 0;
			height = 0;
		}

		public NGSize (float width, float height) {
			this.width = width;
			this.height = height;
		}
		

		/*****************************************************
		 * 연산자 오버로딩 함수
		 * *****************************************************/
		public static NGSize operator + (NGSize s1, NGSize s2) {
			// The sum of (800, 600) and (10, 20) is (810, 620).
			return new NGSize (s1.width + s2.width, s1.height + s2.height);
		}

		public static NGSize operator - (NGSize s1, NGSize s2) {
			return new NGSize (s1.width - s2.width, s1.height - s2.height);
		}
	}
}
