/*
 * Keeps the player view's padding in dp as static state. setPaddingDp stores and logs all four
 * sides at once, and the getters read them back. Every side is 0 until the first call.
 */
using UnityEngine;

namespace Plugin.Unity {
	/// <summary>
	/// Padding of the player view, in dp.
	/// </summary>
	public static class UnityPlayerResizable {

		private static int m_left;
		private static int m_top;
		private static int m_right;
		private static int m_bottom;

		public static void setPaddingDp (int left, int top, int right, int bottom) {
			m_left = left;
			m_top = top;
			m_right = right;
			m_bottom = bottom;
			Debug.Log ("UnityPlayerResizable::setPaddingDp(" + left + ", " + top + ", " + right + ", " + bottom + ")");
		}

		public static int PaddingDpLeft {
			get { return m_left; }
		}

		public static int PaddingDpTop {
			get { return m_top; }
		}

		public static int PaddingDpRight {
			get { return m_right; }
		}

		public static int PaddingDpBottom {
			get { return m_bottom; }
		}

	}

}
