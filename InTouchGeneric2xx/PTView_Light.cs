/*
 * Builds one light button: a square icon with a title label and a state subtitle under it, and
 * turns presses into light commands. A press starts a one-shot 1.2 s timer. If the timer fires,
 * the hold is handled there and the following release is skipped; otherwise the release handles a
 * tap. Light 1 also drives the InMix zones and can open the InMix sub-view. The icon and subtitle
 * follow the device state through the interface's new-data event, and Dispose removes that
 * handler.
 */
using System;
using System.Drawing;
using Zaltatia.UIKit;
using Dictionary;
using InTouch;


/// <summary>
/// 
/// This class manages 1 light button
/// 
/// </summary>

namespace InTouch_Generic_2.x.x
{
	public class PTView_Light : PTView
	{
		Resizer Resizer;


		/// <summary>
		/// Kept in a field so Dispose can remove the same delegate the constructor added.
		/// </summary>
		private Interface.Device_NewData OnNewDatas;
		private Interface CurrentInterface;

		public PTView_Light(PTContext Parent, string CommonID, int LightNumber,Interface cInterface, RectangleF Frame,PTView_SpaDetails window) : base(Parent,Frame)
		{
			CurrentInterface=cInterface;

			//background btn light
			var LightBack = new PTImage(Parent, new RectangleF(Frame.X,Frame.Y,Frame.Width,Frame.Width), true, false, false);

			LightBack.AddToView(Parent);
			AddObj(LightBack);

       
			//label light

			float _top = (Frame.Height-Frame.Width*.9f)*.5f;
			// _top and _bottom are equal. Each is half of the height left under a band 0.9
			// icon-widths tall; for a frame 100 wide and 200 high each is 55. The labels are twice
			// the icon width and shifted left by half of it, so they centre under the icon.
			float _bottom = (Frame.Height-Frame.Width*.9f)*.5f;

			var lbl_light = new PTLabel(Parent, new RectangleF(Frame.X-Frame.Width/2f, Frame.Y + Frame.Width*.9f, Frame.Width*2f,_top), false);


			lbl_light.FontSize = _top*0.7f;//.7 txt-H

			lbl_light.SetTextColor(new ARGB(255, 255, 255, 255));
            // Only lights above 1 get their number appended, e.g. "Light 2"; light 1 shows just
            // the translated "Light".
            lbl_light.Text =Extension.Translate("Light") + (LightNumber>1?" "+LightNumber.ToString():"");
			lbl_light.Bold = true;
			lbl_light.SetTextAlignement(PTLabel.TextAlignement.Center);
			lbl_light.AddToView(Parent);
			AddObj(lbl_light);
			// For light 1 the title becomes the InMix text when the spa reports at least one InMix
			// unit, InMix is allowed and the version type is not "d_one".
			if(LightNumber==1 && Interface.InMix_NumberOf(CommonID)>=1 && Const.AllowInMix && Const.VersionType!="d_one"){
				lbl_light.Text =Extension.Translate("InMix");
			}
            


			// Starts at 0.85 icon-widths plus _top, so it overlaps the title band slightly; its
			// text is filled in by OnNewDatas.
			var SubTitle = new PTLabel(Parent, new RectangleF(Frame.X-Frame.Width/2f, Frame.Y + Frame.Width*.85f+_top, Frame.Width*2f,_bottom), false);
			SubTitle.FontSize = _bottom*0.7f;
			SubTitle.SetTextColor(new ARGB(255, 255, 255, 255));
			SubTitle.SetTextAlignement(PTLabel.TextAlignement.Center);
			SubTitle.AddToView(Parent);
			AddObj(SubTitle);

			//The on click event down
			LightBack.OnClickEvent += (PTImage d) =>
			{
			};


			// startdown, timerlong and cancelup are captured locals shared by the down, elapsed
			// and up handlers; with AutoReset off, a 1.2 s hold raises Elapsed once.
			DateTime startdown = DateTime.UtcNow;
			System.Timers.Timer timerlong = new System.Timers.Timer(1200);
			bool cancelup = false;
			timerlong.AutoReset = false;

			LightBack.OnDownEvent += (PTImage d) =>
			{
				startdown = DateTime.UtcNow;
				timerlong.Start();
			};

			timerlong.Elapsed += delegate(object d, System.Timers.ElapsedEventArgs e) 
			{
				// Set before the UI work so the release that ends this long hold returns without
				// acting a second time.
				cancelup = true;
				timerlong.Stop();
				// Elapsed runs on a timer thread, so the state reads and view changes are
				// marshalled to the UI thread.
				this.PTInvokeOnUIThread(() =>
				{
					var lightstate = InTouch.Interface.GetLightState(CommonID, LightNumber);
					// Light 1 opens the InMix sub-view when InMix units exist and either the light
					// is off or the press has lasted at least 1 s. After a 1.2 s hold the time
					// test already holds, so a light that is on opens the view without being
					// toggled.
					if (LightNumber==1 && ((lightstate == "off" && Interface.InMix_NumberOf(CommonID) >=  1) || ((DateTime.UtcNow.Subtract(startdown).TotalSeconds >= 1d && Interface.InMix_NumberOf(CommonID) >=  1))) )
					{
						if(Const.AllowInMix == true){
							var inmixview = new PTView_InMixSubView(m_parent, CommonID, LightNumber, cInterface, window, m_parent.Frame);
							inmixview.AddToView(m_parent);
							inmixview.AnimFadeIn(100, 0.2, new Action(delegate () {
								this.PTInvokeOnUIThread(() =>
									{
										inmixview.refreshview();
									}
								);
							}));
						}
					}

					// Here at least 1.2 s have passed, so only a light that is off is toggled on a
					// long hold. Before that, its InMix zones, numbered 1 to InMix_NumberOfZone,
					// are opened.
					if (DateTime.UtcNow.Subtract(startdown).TotalSeconds < 0.8 || lightstate == "off")
					{
						//Turn on all zones if user turns on white light
						if(LightNumber==1 && Interface.InMix_NumberOf(CommonID) >=  1){
							for(int i = 1; i < Interface.InMix_NumberOfZone(CommonID)+1;i++){
								Interface.InMix_OpenZone(CommonID,i,false);
							}
						}
						InTouch.Interface.ToggleLight(CommonID, LightNumber);
					}
				});
			};

			LightBack.OnUpEvent += (PTImage d) =>
			{
				timerlong.Stop();
				// A long hold already acted in Elapsed; the flag is cleared so the next press
				// starts fresh.
				if (cancelup) { cancelup = false; return; }

				string lightstate = InTouch.Interface.GetLightState(CommonID, LightNumber);
				// Every light except light 1 simply toggles on a short press.
				if(LightNumber!=1){
					InTouch.Interface.ToggleLight(CommonID, LightNumber);
					return;
				}

				if (LightNumber==1)
				{
					// A short press on light 1 that is off with InMix units also opens the
					// sub-view, besides the toggle below.
					if ((lightstate == "off" && Interface.InMix_NumberOf(CommonID) >=  1) || ((DateTime.UtcNow.Subtract(startdown).TotalSeconds >= 1d && Interface.InMix_NumberOf(CommonID) >=  1)) )
					{
						if(Const.AllowInMix == true){
							var inmixview = new PTView_InMixSubView(m_parent, CommonID, LightNumber, cInterface, window, m_parent.Frame);
							inmixview.AddToView(m_parent);
							inmixview.AnimFadeIn(100, 0.2, new Action(delegate () {
								this.PTInvokeOnUIThread(() =>
									{
										inmixview.refreshview();
									}
								);
							}));
						}
					}

				}

				if (LightNumber==1)
				{
					// With InMix allowed, the zones follow the light. Turning a lit light off
					// closes every zone, and turning an off light on opens every zone. The light
					// is toggled afterwards.
					if (DateTime.UtcNow.Subtract(startdown).TotalSeconds < 0.8 || lightstate == "off")
					{
						if(Const.AllowInMix){
							if(lightstate!="off"){
								if(Interface.InMix_NumberOf(CommonID) >=  1){
									for(int i = 1; i < Interface.InMix_NumberOfZone(CommonID)+1;i++){
										Interface.InMix_CloseZone(CommonID,i,false,true);
									}
								}
							}else{
								if(Interface.InMix_NumberOf(CommonID) >=  1){
									for(int i = 1; i < Interface.InMix_NumberOfZone(CommonID)+1;i++){
										Interface.InMix_OpenZone(CommonID,i,false);
									}
								}
							}
						}

						InTouch.Interface.ToggleLight(CommonID, LightNumber);
					}

				}

			};

			// currentstate starts empty, so the first call, made right after subscribing, always
			// paints the initial state.
			var currentstate = "";
			OnNewDatas = delegate(string mCommonID) {
				if(CommonID==mCommonID){
					var newstate = InTouch.Interface.GetLightState(CommonID, LightNumber);
					if(newstate!=currentstate){
						currentstate = newstate;
						this.PTInvokeOnUIThread(() =>
							{
								SubTitle.Text = Extension.Translate(newstate);

								// States other than these five change only the subtitle and keep
								// the previous image.
								switch (newstate) 
								{ 
									case "on": LightBack.SetImage("btn/light/icn_lighton.png");break; 
									case "off": LightBack.SetImage("btn/light/icn_lightoff.png");break; 
									case "hi": LightBack.SetImage("btn/light/icn_lighton.png");break;
									case "low": LightBack.SetImage("btn/light/icn_lighton.png");break; 
									case "med": LightBack.SetImage("btn/light/icn_lighton.png");break; 
								} 

							}
						);
					}
				}
			};

			CurrentInterface.Device_NewDataEvent += OnNewDatas;
			OnNewDatas(CommonID);





		}


		public override void Dispose()
		{

			// Removes the handler added in the constructor before the base view is disposed.
			CurrentInterface.Device_NewDataEvent -= OnNewDatas;
			base.Dispose ();

		}
	}
}
