using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using System.Drawing;
using System.Timers;

namespace Zaltatia.UIKit.MessageBoxes
{
	#if __ANDROID__
	public class PTInputText:PTBaseMessage
	{
		private PTTextInputView UpperText;
		private PTTextInputView LowerText;

		public string enteredText="";
		public string enteredPass="";

		public delegate void OnClick(int ButtonIndex);
		public event OnClick OnClickEvent;



		public PTInputText(PTContext Parent,RectangleF Frame,String Title,String Message,string CancelText,string[] Buttons,bool password = false):base(Parent,Frame)
		{			


			PTImage ButtonCancel=null;
			PTImage ResultButton=null;
			PTImage ResultButton2=null;

			PTLabel ResultLabel=null;
			PTLabel ResultLabel2=null;
			PTLabel ButtonLabel=null;

		
			int ValidationButtons = Buttons != null ? Buttons.Length + 1 : 1;

			float SmallWidth = (float)(Frame.Width / (ValidationButtons));
			float height = (float)(this.Resizer.WRatio * 50);

			SmallWidth = SmallWidth - (float)(this.Resizer.WRatio * 10) * 2;


			PTLabel mTitle = new PTLabel (Parent, new RectangleF(TitleRect.X,(float)(TitleRect.Y/4.0),TitleRect.Width,TitleRect.Height), false);
			mTitle.Text = Title;
			mTitle.SetTextColor (new ARGB(255, 255, 255, 255));
			mTitle.SetTextAlignement (PTLabel.TextAlignement.center);
			mTitle.Bold = true;
			mTitle.FontSize = (float)(this.Resizer.WRatio * 16);
			mTitle.Multiline = 0;

			PTLabel mMessage = new PTLabel (Parent, new RectangleF (mTitle.Frame.X, (float)(mTitle.Frame.Y + mTitle.Frame.Height + this.Resizer.HRatio * 10), mTitle.Frame.Width, (float)(Frame.Height / 8)), false);
			mMessage.Text = Message;
			mMessage.SetTextColor (new ARGB(255, 255, 255, 255));
			mMessage.SetTextAlignement (PTLabel.TextAlignement.center);
			mMessage.FontSize = (float)(this.Resizer.WRatio * 14);
			mMessage.Multiline = 0;

			float leftMargin = (float)(Frame.X + this.Resizer.WRatio * 10);

			AddObj(mTitle);
			AddObj(mMessage);
			mTitle.AddToView(Parent);
			mMessage.AddToView(Parent);


			UpperText=new PTTextInputView(Parent, new RectangleF(Convert.ToSingle(LeftMargin), (float)(mMessage.Frame.Y + mMessage.Frame.Height + this.Resizer.HRatio*10), mMessage.Frame.Width,(float)(this.Resizer.HRatio*30))); 

			UpperText.BackgroundColor=new ARGB(255,255,255,255);
			UpperText.FontSize=(float)(this.Resizer.WRatio*14);

			AddObj(UpperText);
			UpperText.AddToView(Parent);

			UpperText.EditingDoneEvent += () => {
				Parent.EndEditing(true);
				enteredText=UpperText.Text;
				if(password)enteredPass=LowerText.Text;

				if (OnClickEvent != null)OnClickEvent((int)MessageReturns.Accept);
				AnimFadeOut(0.0,0.2,()=>{Dispose();});
			};

			if(password){
			LowerText=new PTTextInputView(Parent, new RectangleF(Convert.ToSingle(LeftMargin), (float)(UpperText.Frame.Y + UpperText.Frame.Height + this.Resizer.HRatio*10), mMessage.Frame.Width,(float)(this.Resizer.HRatio*30)));

			LowerText.BackgroundColor=new ARGB(255,255,255,255);
			LowerText.FontSize=(float)(this.Resizer.WRatio*16);
			LowerText.IsPassword=true;

			AddObj(LowerText);
			LowerText.AddToView(Parent);
			}

			float buton1LeftMargin = leftMargin + (float)(this.Resizer.WRatio * 10) + SmallWidth;
			ButtonCancel = new PTImage (Parent, new RectangleF (Convert.ToSingle (leftMargin),Convert.ToSingle (((password==true)?LowerText.Frame.Y+LowerText.Frame.Height:UpperText.Frame.Y+UpperText.Frame.Height) + this.Resizer.HRatio * 10), Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);
			ResultButton = new PTImage (Parent, new RectangleF (Convert.ToSingle (buton1LeftMargin), ButtonCancel.Frame.Y, Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);

			ButtonCancel.DrawRectangle(new ARGB(100, 127, 127, 127), new ARGB(100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));
			ResultButton.DrawRectangle(new ARGB(100, 127, 127, 127), new ARGB(100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));

			if (Buttons != null) {
				if (Buttons.Length > 1) {

					float buton2LeftMargin = leftMargin + (float)(this.Resizer.WRatio * 10) * 2 + SmallWidth * 2;

					ResultButton2 = new PTImage (Parent, new RectangleF (Convert.ToSingle (buton2LeftMargin), Convert.ToSingle (((password==true)?LowerText.Frame.Y+LowerText.Frame.Height:UpperText.Frame.Y+UpperText.Frame.Height) + this.Resizer.HRatio * 10), Convert.ToSingle (SmallWidth), Convert.ToSingle (height)), true, false, false);
					ResultButton2.DrawRectangle (new ARGB (100, 127, 127, 127), new ARGB (100, 255, 255, 255), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));

					ResultLabel2 = new PTLabel (Parent, new RectangleF ((float)(ResultButton2.Frame.X + SmallWidth / 20), (float)(ResultButton2.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
					ResultLabel2.Text = Buttons [1];
					ResultLabel2.Bold = true;
					ResultLabel2.SetTextAlignement (PTLabel.TextAlignement.center);
					ResultLabel2.SetTextColor (new ARGB (255, 255, 255, 255));
					ResultLabel2.FontSize = (float)(this.Resizer.WRatio * 16);

					ResultButton2.OnClickEvent += (source) => {
						this.enteredText=UpperText.Text;
						if(password)
						this.enteredPass=LowerText.Text;

						if (OnClickEvent != null)OnClickEvent((int)MessageReturns.Secondary);
						AnimFadeOut(0.0,0.2,()=>{Dispose();});
					};
				}
			}


				ButtonLabel = new PTLabel (Parent, new RectangleF ((float)(ButtonCancel.Frame.X + SmallWidth / 20), (float)(ButtonCancel.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
				ButtonLabel.Text = CancelText;
				ButtonLabel.Bold = true;
				ButtonLabel.SetTextAlignement (PTLabel.TextAlignement.center);
				ButtonLabel.SetTextColor (new ARGB (255, 255, 255, 255));
				ButtonLabel.FontSize = (float)(this.Resizer.WRatio * 16);


				ResultLabel = new PTLabel (Parent, new RectangleF ((float)(ResultButton.Frame.X + SmallWidth / 20), (float)(ResultButton.Frame.Y + height / 20), (float)(SmallWidth - SmallWidth / 20 * 2), (float)(height - height / 20 * 2)), false);
				ResultLabel.Text = Buttons != null && Buttons.Length > 0 ? Buttons [0] : "";
				ResultLabel.Bold = true;
				ResultLabel.SetTextAlignement (PTLabel.TextAlignement.center);
				ResultLabel.SetTextColor (new ARGB (255, 255, 255, 255));
				ResultLabel.FontSize = (float)(this.Resizer.WRatio * 16);

			AddObj(ButtonCancel);
			AddObj(ButtonLabel);
			AddObj(ResultButton);
			AddObj(ResultLabel);


			ButtonCancel.AddToView(Parent);
			ButtonLabel.AddToView(Parent);
			ResultButton.AddToView(Parent);
			ResultLabel.AddToView(Parent);
			AnimFadeIn(100,0.2, ()=>{
				var tt = new System.Timers.Timer(300.0){ AutoReset = false};
			tt.Elapsed += (sender, e) => {
				PTInvokeOnUIThread(()=> {
						UpperText.BecomeFirstResponder();
					});};
				tt.Start();
			});
				

			if (ResultButton2 != null) {
				AddObj(ResultButton2);
				AddObj(ResultLabel2);
				ResultButton2.AddToView(Parent);
				ResultLabel2.AddToView(Parent);

			}

			ButtonCancel.OnClickEvent += (source) => {
				Parent.EndEditing(true);
				if (OnClickEvent != null)OnClickEvent((int)MessageReturns.Cancel);
				AnimFadeOut(0.0,0.2,()=>{Dispose();});
			 }; 

			ResultButton.OnClickEvent += (source) => {
				Parent.EndEditing(true);
				this.enteredText=UpperText.Text;
				if(password)
				this.enteredPass=LowerText.Text;

				if (OnClickEvent != null)OnClickEvent((int)MessageReturns.Accept);
				AnimFadeOut(0.0,0.2,()=>{Dispose();});
			};

		}



		
	}
	#endif

	#if __ANDROID__
	public class PTWaitView:PTBaseMessage{
		
		PTActivityIndicator _activityView;
		protected PTLabel LblTitle;

		public PTWaitView (PTContext Parent, RectangleF Frame,string Title):base(Parent,Frame)
		{

			LblTitle = new PTLabel (Parent, new RectangleF(TitleRect.X,(float)(Frame.Height/2-TitleRect.Height-this.Resizer.HRatio*10),TitleRect.Width,TitleRect.Height), false);
			LblTitle.Text =Title+"   !";
			LblTitle.FontSize=(float)(this.Resizer.WRatio*16);

			SizeF TitleSize = LblTitle.GetAutosize ();

			LblTitle= new PTLabel (Parent,new RectangleF(TitleRect.X,(float)(Frame.Height/2-TitleRect.Height-this.Resizer.HRatio*10),TitleRect.Width,Convert.ToSingle(TitleSize.Height)), false);
			LblTitle.Text=Title;
			LblTitle.SetTextColor(new ARGB(255,255,255,255));
			LblTitle.SetTextAlignement (PTLabel.TextAlignement.center);
			LblTitle.Bold=true;
			LblTitle.Multiline=0;
			LblTitle.FontSize=(float)(this.Resizer.WRatio*16);



			_activityView = new PTActivityIndicator (Parent, new RectangleF ((float)(Frame.Width / 2 - (this.Resizer.WRatio * 110) / 2), (float)(LblTitle.Frame.Height + LblTitle.Frame.Y + this.Resizer.HRatio * 20), (float)(this.Resizer.WRatio * 110), (float)(this.Resizer.WRatio * 33)),PTActivityIndicator.IndicatorColor.White);


			LblTitle.AddToView(Parent);
			_activityView.AddToView (Parent);

			AddObj(LblTitle);
			AddObj(_activityView);

			AnimFadeIn(100,0.2);


		}



		public void Hide(){
			Dispose ();
		}//HideWaitView

	}//PTWaitView

	public class PTProgressView:PTWaitView{


		public PTProgressView (PTContext Parent, RectangleF Frame,string Title):base(Parent,Frame,Title)
		{

		}

		public void updatetitle(string Title){
			PTInvokeOnUIThread (() => {
				LblTitle.Text=Title;
			});
		}

	}//PTProgressView

	#endif
}
