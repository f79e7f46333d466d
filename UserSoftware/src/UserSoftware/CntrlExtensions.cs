/*
 * Extension methods that place a view in a Xamarin.Forms grid cell, turning a start column/row
 * plus span into the end-exclusive bounds that Children.Add expects.
 */
using Xamarin.Forms;
using static System.Console;

namespace UserSoftware
{
    public static class CntrlExtensions
    {
 
		public static void AddCntrlToGrid(this Grid grid, View cntrl, int col, int row, int colspan = 1, int rowspan = 1) {
			// For example col 1, colspan 2 gives left 1 and right 3, so the view covers columns 1
			// and 2.
			grid.Children.Add(cntrl, col, col+colspan, row, row+rowspan);
		}

		public static void AddToGrid(this Icntrl_panel cntrl, Grid grid, int col, int row, int colspan = 1, int rowspan = 1) {
			grid.Children.Add(cntrl as View, col, col + colspan, row, row + rowspan);
		}

    }

}
