/*
 * Builds the shared chrome of a page: a wave background, a title, a subtitle and a logo. Each
 * piece is created in the given context, positioned by multiplying fixed coordinates by the
 * Resizer's ratios, added to the context's view and returned so the caller can also register it.
 * WorkingZone and WorkingZone2 compute the content rectangle between the header and the standard
 * bottom tab bar. The MainTableView variants place a table in that rectangle, or in its upper
 * half.
 */
using System.Drawing;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit;

namespace InTouch_Generic_2.x.x
{
	public class Gecko_Templates
	{
		public static PTImage SetBackground(PTContext Context,PTView Parent,Resizer Resizer,int WavePosition)
		{
            // For the "d_one" version type the wave offset is forced to 0, whatever the caller
            // passes.
            if (Const.VersionType == "d_one")
            {
                WavePosition = 0;
            }
            // The top edge is (WavePosition-375)/2 in integer arithmetic before scaling, so it
            // truncates toward zero: 80 gives -295/2 = -147, times HRatio, and 0 gives -187. The
            // 750-high image therefore starts above the frame and moves down by half of any
            // increase in WavePosition.
            PTImage background = new PTImage(Context,new RectangleF(0,(float)((WavePosition-375)/2*Resizer.HRatio),(float) (Resizer.WRatio*320),(float) (Resizer.HRatio*750)),false,false,false);
			background.SetImage("img_backwave.png");
            background.AddToView(Context);
			return background;
		}
		public static PTLabel SetTitle(PTContext Context,PTView Parent,Resizer Resizer, string Title)
		{
			PTLabel title = new PTLabel(Context,new RectangleF((float) (Resizer.WRatio*15),(float) (Resizer.HRatio*44),(float) (Resizer.WRatio*240),(float) (Resizer.HRatio*35)),false);
            title.FontSize = (float)(Resizer.WRatio * 24);
            title.Text = Title;
            title.SetTextColor (new ARGB (255, 0, 0, 0));
            title.AddToView(Context);
			return title;
		}
		public static PTLabel SetTitleUp(PTContext Context,PTView Parent,Resizer Resizer, string Title)
		{
			// Same label as SetTitle, but its top is at 24 instead of 44.
			PTLabel title = new PTLabel(Context,new RectangleF((float) (Resizer.WRatio*15),(float) (Resizer.HRatio*24),(float) (Resizer.WRatio*240),(float) (Resizer.HRatio*35)),false);
            title.FontSize = (float)(Resizer.WRatio * 24);
            title.Text = Title;
            title.SetTextColor (new ARGB (255, 0, 0, 0));
            title.AddToView(Context);
			return title;
		}
        public static PTLabel SetTitleUp2(PTContext Context, PTView Parent, Resizer Resizer, string Title)
        {
            // Smaller variant: a 200x20 box at 40 with a 16-unit font.
            PTLabel title = new PTLabel(Context, new RectangleF((float)(Resizer.WRatio * 15), (float)(Resizer.HRatio * 40), (float)(Resizer.WRatio * 200), (float)(Resizer.HRatio * 20)), false);
            title.FontSize = (float)(Resizer.WRatio * 16);
            title.Text = Title;
            title.SetTextColor(new ARGB(255, 0, 0, 0));
            title.AddToView(Context);
            return title;
        }
        public static PTImage SetLogoInTouch(PTContext Context, PTView Parent, Resizer Resizer, RectangleF frame)
        {
            // Right-aligned: x is the frame width minus a 15*WRatio margin minus the logo width,
            // so the logo's right edge sits 15*WRatio from the frame's right edge. Both sides use
            // GRatio, so the 107:25 proportion is kept whatever the width and height ratios are.
            PTImage img_logoi = new PTImage(Context, new RectangleF((float)(frame.Width - Resizer.WRatio * 15 - Resizer.GRatio * 107), (float)(Resizer.HRatio * 60), (float)(Resizer.GRatio * 107), (float)(Resizer.GRatio * 25)), false, false, false);
            img_logoi.SetImage("img_miniintouch.png");
            img_logoi.AddToView(Context);
            return img_logoi;
        }
        public static PTImage SetLogoInTouch2(PTContext Context, PTView Parent, Resizer Resizer, RectangleF frame)
        {
            // Same placement as SetLogoInTouch, but 40 units from the top instead of 60.
            PTImage img_logoi = new PTImage(Context, new RectangleF((float)(frame.Width - Resizer.WRatio * 15 - Resizer.GRatio * 107), (float)(Resizer.HRatio * 40), (float)(Resizer.GRatio * 107), (float)(Resizer.GRatio * 25)), false, false, false);
            img_logoi.SetImage("img_miniintouch.png");
            img_logoi.AddToView(Context);
            return img_logoi;
        }
        public static PTLabel SetSubTitle(PTContext Context, PTView Parent, Resizer Resizer, string SubTitle)
        {
            PTLabel subtitle = new PTLabel(Context, new RectangleF((float)(Resizer.WRatio * 15), (float)(Resizer.HRatio * 75), (float)(Resizer.WRatio * 240), (float)(Resizer.HRatio * 15)), false);
            subtitle.FontSize = (float)(Resizer.WRatio * 12);
            subtitle.Text = SubTitle;
            subtitle.SetTextColor(new ARGB(255, 0, 0, 100));
            subtitle.AddToView(Context);
            return subtitle;
        }
        public static RectangleF WorkingZone(Resizer Resizer, RectangleF Frame)
		{
            // Content area from 100*HRatio down to 10*HRatio above the standard tab bar. The
            // height subtracts the 100 top offset, a 10 gap and the tab-bar height for the screen
            // DPI.
            return new RectangleF(0,(float) (Resizer.HRatio*100),(float) (Resizer.WRatio*320),(float) (Frame.Height-Resizer.HRatio*110-PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
		}
        public static RectangleF WorkingZone2(Resizer Resizer, RectangleF Frame)
        {
            // Taller variant: it starts at 60*HRatio and stops 15*HRatio above the tab bar, so 60
            // + 15 = 75 units are subtracted.
            return new RectangleF(0, (float)(Resizer.HRatio * 60), (float)(Resizer.WRatio * 320), (float)(Frame.Height - Resizer.HRatio * 75 - PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
        }
		public static PTTableView MainTableView(PTContext Context,PTView View,Resizer Resizer,RectangleF Frame)
		{
			RectangleF workingzone = WorkingZone( Resizer,Frame);
			PTTableView ReturnValue = new PTTableView(Context,workingzone,true,false);
			ReturnValue.BackgroundColor = null;
			ReturnValue.AddToView(Context);
			return ReturnValue;
		}
        public static PTTableView MainTableView2(PTContext Context, PTView View, Resizer Resizer, RectangleF Frame,bool Clickable)
        {
            RectangleF workingzone = WorkingZone2(Resizer, Frame);
            PTTableView ReturnValue = new PTTableView(Context, workingzone, true, false);
            // When Clickable is false, the table takes no user interaction.
            ReturnValue.UserInteractionEnabled = Clickable;
            ReturnValue.BackgroundColor = null;
            ReturnValue.AddToView(Context);
            return ReturnValue;
        }
		public static PTTableView MainHalfTableView(PTContext Context,PTView View,Resizer Resizer,RectangleF Frame)
		{
            RectangleF workingzone = WorkingZone(Resizer, Frame);
            // Only the height is halved and the top stays at the working zone's top, so the table
            // fills the upper half of that zone.
            workingzone.Height = (float)(workingzone.Height / 2.0);
			PTTableView ReturnValue = new PTTableView(Context, workingzone,true,false);
			ReturnValue.BackgroundColor = null;
			ReturnValue.AddToView(Context);
			return ReturnValue;
		}
	}
}
