/*
 * Supplies a table of plain strings with one section, no header and no footer, and one row per
 * list entry. RowHeight measures each row by building a throwaway label in that row's font,
 * autosizing it and disposing it, then returns 1.5 times the measured height; GetCell builds the
 * visible label with the same font rules. The first row uses a larger font (ScreenDPI/8) than the
 * rest (ScreenDPI/10).
 */
using System;
using System.Collections.Generic;
using Java.Lang;
using Android.Views;
using Android.Support.V4.App;
using System.Drawing;
using Android.Widget;
using Android.Text;
using Android.Content;
using Android.OS;

namespace InTouch_Generic_2.x.x
{
	/// <summary>
	/// Simple array adapter for a 1 column list.
	/// </summary>
	public class SimpleArrayAdapter: Zaltatia.UIKit.PTTableView.PTTblViewDataSource{

		private List<string> Data;
		private float DefHeight1;
		private float DefHeight2;
		private float DescHeight;
		private bool ContentFillsContainer;
		private System.Drawing.RectangleF TableFrame;

		public SimpleArrayAdapter(List<string> data, System.Drawing.RectangleF tableFrame, float descHeight):base(){
			

			Data = data;
			TableFrame = tableFrame;

			// Example: a frame 700 high with X = 10 and descHeight 300 gives DescHeight 320 and
			// DefHeight1 110; 2*110 + 320 = 540 < 700, so ContentFillsContainer is false.
			DescHeight = descHeight + TableFrame.X * 2;

			DefHeight1 = tableFrame.Height * 1 / 7 + TableFrame.X;
			DefHeight2 = tableFrame.Height * 5 / 7 + TableFrame.X;

			ContentFillsContainer = DefHeight1 * 2 + DescHeight >= tableFrame.Height;
		}

		public override float RowHeight (int Section, int Row)
		{
			// Row must be below Data.Count; at 160 DPI the font is 20 for row 0 and 16 for other
			// rows.
			var desc = new Zaltatia.UIKit.PTLabel (SourceParent, TableFrame, false);
			if (Row == 0) {
				desc.FontSize = Zaltatia.UIKit.Resizer.ScreenDPI / 8;
			} else {
				desc.FontSize = Zaltatia.UIKit.Resizer.ScreenDPI / 10;
			}

			desc.Text = Data [Row];
			var d = desc.GetAutosize (false);

			desc.Multiline = 0;
			desc.Dispose ();

			return Convert.ToSingle (d.Height * 1.5f);
		}

		public override int RowInSection (int Section)
		{
			return Data.Count;
		}

		public override int SectionCount ()
		{
			return 1;
		}

		public override float HeaderHeight(int Section)
		{
			return 0;
		}

		public override float FooterHeight(int Section)
		{
			return 0;
		}

		public override void GetCell (int Section, int Row, CellDefinition CellParent)
		{
			var desc = new Zaltatia.UIKit.PTLabel (SourceParent, new RectangleF (TableFrame.X, TableFrame.X, TableFrame.Width - TableFrame.X*4, RowHeight(Section, Row)), false);

			if (Row == 0) {
				desc.FontSize = Zaltatia.UIKit.Resizer.ScreenDPI / 8;
			} else {
				desc.FontSize = Zaltatia.UIKit.Resizer.ScreenDPI / 10;
			}

			desc.Text = Data [Row];
			var d = desc.GetAutosize (false);

			// Moves the label to y = 10, indented by TableFrame.X, at 85% of the table width,
			// keeping its current frame height.
			desc.Frame = new RectangleF (TableFrame.X, 10, (float)(TableFrame.Width*0.85),desc.Frame.Height);
			desc.Multiline = 0;

			desc.SetTextColor (new Zaltatia.UIKit.ARGB (255, 0, 0, 0));
            desc.AddToView(CellParent.Cell);
		}
	}

}
