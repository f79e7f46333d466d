/*
 * Pairs a form size with an animation style, both kept as public, writable fields.
 */
using System.Drawing;

namespace Support {
	internal class AnimateMsgBox {
		public Size FormSize;
		public MsgBoxColor.AnimateStyle Style;

		public
		AnimateMsgBox(Size formSize, MsgBoxColor.AnimateStyle style) {
			FormSize = formSize;
			Style = style;
		}
	}
}
