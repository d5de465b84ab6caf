using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Drawing;

namespace Zaltatia.UIKit.MessageBoxes
{
	#if __ANDROID__
	public class PTAlertView:PTBaseMessage{

		public delegate void OnClick(int ButtonIndex);

		public event OnClick OnClickEvent;

		public PTAlertView (PTContext Parent, RectangleF Frame, String Title, String Message, string CancelText, string[] Buttons = null):base(Parent,Frame) {

			PTImage ResultButton0 = null;
			PTImage ResultButton1 = null;
			PTImage HideButton = null;

			PTLabel ResultLabelButton0 = null;
			PTLabel ResultLabelButton1 = null;
			PTLabel HideLabel = null;

			int ValidationButtons = Buttons != null ? Buttons.Length + 1 : 1;

			float SmallWidth = (float)(Frame.Width / (ValidationButtons));
			float height = (float)(this.Resizer.WRatio * 50.0);

			SmallWidth = SmallWidth - (float)(this.Resizer.WRatio * 10.0) * 2;

			/*TITRE*/
			PTLabel TmpTitle = new PTLabel (Parent, TitleRect, false);
			TmpTitle.Text = Title;
			TmpTitle.SetTextColor (new ARGB (255, 255, 255, 255));
			TmpTitle.Bold = true;
			TmpTitle.FontSize = (float)(this.Resizer.WRatio * 16);
			TmpTitle.Multiline = 0;

			SizeF TitleSize = TmpTitle.GetAutosize ();

			TmpTitle = new PTLabel (Parent, new RectangleF (TitleRect.X, TitleRect.Y, TitleRect.Width, Convert.ToSingle (TitleSize.Height)), false);
			TmpTitle.Text = Title;
			TmpTitle.SetTextColor (new ARGB (255, 255, 255, 255));
			TmpTitle.Bold = true;
			TmpTitle.FontSize = (float)(this.Resizer.WRatio * 16);
			TmpTitle.Multiline = 0;
			TmpTitle.SetTextAlignement (PTLabel.TextAlignement.center);


			/*MESSAGE*/

			PTLabel mMessage = new PTLabel (Parent, new RectangleF (TmpTitle.Frame.X, (float)(TmpTitle.Frame.Y + TmpTitle.Frame.Height + this.Resizer.HRatio * 10), TmpTitle.Frame.Width, Frame.Height / 4), false);
			mMessage.Text = Message;
			mMessage.SetTextColor (new ARGB(255, 255, 255, 255));
			mMessage.SetTextAlignement (PTLabel.TextAlignement.center);
			mMessage.Multiline = 0;
			mMessage.FontSize = (float)(this.Resizer.WRatio * 14);


			AddObj(TmpTitle);
			AddObj(mMessage);
			TmpTitle.AddToView(Parent);
			mMessage.AddToView(Parent);

			/*Buton 1*/

			LeftMargin /= Buttons != null ? Buttons.Length + 1 : 1;
			WorkingWidth = Frame.Width - LeftMargin * 2;


			float leftMargin = (float)(Frame.X + this.Resizer.WRatio * 10);

			/*Buton CANCEL*/
			HideButton = new PTImage (Parent, new RectangleF (Convert.ToSingle (leftMargin), Convert.ToSingle (mMessage.Frame.Y + mMessage.Frame.Height + this.Resizer.WRatio * 10), Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);
			HideButton.DrawRectangle (new ARGB (100, 127, 127, 127), new ARGB (100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));

			HideLabel = new PTLabel (Parent, new RectangleF ((float)(HideButton.Frame.X + SmallWidth / 20), (float)(HideButton.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
			HideLabel.Text = CancelText;
			HideLabel.Bold = true;
			HideLabel.SetTextAlignement (PTLabel.TextAlignement.center);
			HideLabel.SetTextColor (new ARGB(255, 255, 255, 255));
			HideLabel.FontSize = (float)(this.Resizer.WRatio * 16);



			AddObj(HideButton);
			AddObj(HideLabel);
			HideButton.AddToView(Parent);
			HideLabel.AddToView(Parent);

			HideButton.OnClickEvent += (source) => {
				if (OnClickEvent != null)
					OnClickEvent ((int)MessageReturns.Cancel);
				AnimFadeOut (0.0, 0.2, ()=>{Dispose();});
			};

			if (Buttons != null && Buttons.Length > 1) {

				float buton2LeftMargin = leftMargin + (float)(this.Resizer.WRatio * 10) * 2 + SmallWidth * 2;

				ResultButton1 = new PTImage (Parent, new RectangleF (Convert.ToSingle (buton2LeftMargin), Convert.ToSingle (mMessage.Frame.Y + mMessage.Frame.Height + this.Resizer.WRatio * 10), Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);
				ResultButton1.DrawRectangle (new ARGB (100, 127, 127, 127), new ARGB (100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));


				ResultLabelButton1 = new PTLabel (Parent, new RectangleF ((float)(ResultButton1.Frame.X + SmallWidth / 20), (float)(ResultButton1.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
				ResultLabelButton1.Text = Buttons [1];
				ResultLabelButton1.Bold = true;
				ResultLabelButton1.SetTextAlignement (PTLabel.TextAlignement.center);
				ResultLabelButton1.SetTextColor(new ARGB (255, 255, 255, 255));
				ResultLabelButton1.FontSize = (float)(this.Resizer.WRatio * 16);

				AddObj(ResultButton1);
				AddObj(ResultLabelButton1);
				ResultButton1.AddToView(Parent);
				ResultLabelButton1.AddToView(Parent);


				ResultButton1.OnClickEvent += (source) => {
					if (OnClickEvent != null)
						OnClickEvent ((int)MessageReturns.Secondary);
					AnimFadeOut (0.0, 0.2, ()=>{Dispose();});
				};

			}

			if (Buttons != null) {
				if (Buttons.Length > 0) {

					float buton1LeftMargin = leftMargin + (float)(this.Resizer.WRatio * 10) + SmallWidth;

					ResultButton0 = new PTImage (Parent, new RectangleF (Convert.ToSingle (buton1LeftMargin), HideButton.Frame.Y, Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);
					ResultButton0.DrawRectangle (new ARGB (100, 127, 127, 127), new ARGB (100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));

					ResultLabelButton0 = new PTLabel (Parent, new RectangleF ((float)(ResultButton0.Frame.X + SmallWidth / 20), (float)(ResultButton0.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
					ResultLabelButton0.Text = Buttons [0];
					ResultLabelButton0.Bold = true;
					ResultLabelButton0.SetTextAlignement (PTLabel.TextAlignement.center);
					ResultLabelButton0.SetTextColor(new ARGB (255, 255, 255, 255));
					ResultLabelButton0.FontSize = (float)(this.Resizer.WRatio * 16);

					AddObj(ResultButton0);
					AddObj(ResultLabelButton0);
					ResultButton0.AddToView(Parent);
					ResultLabelButton0.AddToView(Parent);


					ResultButton0.OnClickEvent += (source) => {
						if (OnClickEvent != null)
							OnClickEvent ((int)MessageReturns.Accept);
						AnimFadeOut (0.0, 0.2, ()=>{Dispose();});
					};
				}
			}

			AnimFadeIn(100,0.2);
			
		}



	}
	#endif
}
