/*
 * Feeds a one-section table with the Wi-Fi networks known for a CommonID, one row per network with
 * its shown SSID and a strength icon. When the list is empty it reports a single placeholder row
 * that reads "Searching for Wi-Fi...". The constructor fixes one row height from the frame, and
 * refreshlist replaces the cached list, which the row count and cells then read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Zaltatia.UIKit;
using Zaltatia;
using System.Net.NetworkInformation;
using Android.Net;
using SoldaVan;
using Dictionary;

using static Zaltatia.UIKit.PTTableView;







namespace InTouch_Generic_2.x.x
{
    public class WifiAdapter : PTTblViewDataSource
	{
		private List<SoldaVan.NetworkVisible> Data;
		private Resizer Resizer;
		private float cellHeight;
		public WifiAdapter (Resizer resizer, string CommonID, RectangleF Frame):base()
		{
			Data = InTouch.Interface.NetworkList(CommonID);
			Resizer = resizer;
			// The row height is an eighth of the frame, raised to at least 0.3 × DPI, then spread
			// evenly over the whole rows that fit and cut to 90%. For example, height 800 and DPI
			// 480 give a minimum of 144; 100 is raised to 144, 5 rows fit, and 160 × 0.9 = 144.
			var minheight = (float)(0.3 * Resizer.ScreenDPI);
			cellHeight = Frame.Height / 8;
			if (cellHeight < minheight) {
				cellHeight = minheight;
			}
			var numberOfRows = (int)(Frame.Height / cellHeight);
			var parentWidth = Frame.Width;
			cellHeight = (float)((Frame.Height / numberOfRows) * 0.9);


		}

		/// <summary>
		/// Only swaps the cached list; the table is not redrawn here.
		/// </summary>
		public void refreshlist(string CommonID)
		{
			Data = InTouch.Interface.NetworkList(CommonID);
		}
		public override float RowHeight (int Section, int Row)
		{
			return cellHeight;
		}
		public override int RowInSection (int Section)
		{

			// Reports one row when the list is empty so GetCell can show the searching
			// placeholder.
			if (Data.Count == 0)
				return 1;
			return Data.Count;
		}
		public override int SectionCount ()
		{
			return 1;
		}
		public override float HeaderHeight (int Section)
		{
			return 0;
		}
		public override float FooterHeight (int Section)
		{
			return 0;
		}
		public override void GetCell (int Section, int Row, CellDefinition CellParent)
		{
			try {
				var cachelayout = CellParent.Cell;
				// The placeholder row gets no accessory arrow; real network rows get the blue
				// arrow.
				if (Data.Count == 0) {
					CellParent.Accessory = AccessoryType.none;
				} else {
					CellParent.Accessory = AccessoryType.blue_arrow;
				}
				var WRatio = Resizer.WRatio;
				var portionsize = GetAccessoryPosition (Section, Row, CellParent).X;
				// The icon is the row height less 20 scaled units and sits 10 units from the top,
				// so it is centred vertically. It ends 0.7 icon widths before the accessory, and
				// the label fills the space from the left margin up to the icon.
				var iconheight = (float)(RowHeight (Section, Row) - Resizer.WRatio * 20);
				var icon = new PTImage (SourceParent, new RectangleF ((float)(portionsize - iconheight * 1.7), (float)(Resizer.WRatio * 10), iconheight, iconheight),false,false,false);
				var label = new PTLabel (SourceParent, new RectangleF ((float)(Resizer.WRatio * 10), icon.Frame.Y, (float)(icon.Frame.X - Resizer.WRatio * 20), icon.Frame.Height),false);
				label.SetTextColor (new ARGB (255, 0, 0, 0));
				label.FontSize = (float)(Resizer.WRatio * 14);
				icon.AddToView (CellParent.Cell);
				label.AddToView (CellParent.Cell);


				if (Data.Count == 0)
				{
					label.Text = "Searching for Wi-Fi...".Translate();
				} else {
					// Uses the same 202-minus-strength value and thresholds as the signal-quality
					// screen. A value of exactly 0 sets an empty image path instead of one of the
					// icons.
					int realstrength = 202 - Data [Row].strength;
					if (realstrength == 0)
						icon.SetImage ("");
					else if (realstrength < 60)
						icon.SetImage ("icons/icn_wifi4.png");
					else if (realstrength < 68)
						icon.SetImage ("icons/icn_wifi3.png");
					else if (realstrength < 75)
						icon.SetImage ("icons/icn_wifi2.png");
					else if (realstrength < 82)
						icon.SetImage ("icons/icn_wifi1.png");
					else
						icon.SetImage ("icons/icn_wifi0.png");
					
					label.Text = Data [Row].ShownSSID;

				}

			} catch (Exception) {
			}
		}

	}
}
