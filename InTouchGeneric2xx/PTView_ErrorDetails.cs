/*
 * Shows one controller error as a page with a translated "Error" title, a Close nav bar and a web
 * view. The web view holds the error's title, description and what-to-do text as HTML, over a
 * drawn frame rectangle. All content is built once in the constructor from the CError passed in.
 * Background, gone and back-key handlers are hooked on creation and unhooked in Dispose.
 * DismissView fades the page out and disposes it.
 */
using System;
using System.Drawing;
//======================================

using Zaltatia;
using Zaltatia.UIKit;
using Zaltatia.HardwareKit;

using Dictionary;
using InTouch;
using System.Collections.Generic;
using InTouchControler;

namespace InTouch_Generic_2.x.x
{
	public class PTView_ErrorDetails : PTView
	{
		//===============
		// VIEWS
		//===============
		private Resizer Resizer;

		//===============
		// EVENT HANDLERS
		//===============
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;
		// be sure to clear these events in the destructor...
		//==================

		public PTView_ErrorDetails(PTContext Parent, string CommonID, InTouchControler.SpaPack_Controler.CError Error, RectangleF Frame) : base(Parent, Frame) {
			OnBack = delegate {

			};
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

			OnGone = delegate {
				this.Dispose();
			};
			m_parent.Linker.OnGoneEvent += OnGone;

			OnBackKey = delegate {
				if (!this.Visible) return;
				DismissView();
			};
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);
			// Define the main background 
			AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
			// The title is created here but added to the object list only at the end, after the
			// body widgets.
			PTLabel MainTitle = Gecko_Templates.SetTitle(Parent, this, Resizer, Dictionary.Extension.Translate("Error"));



			//====== NAVIGATION BAT ===== //
			PTNavBar nBar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
			nBar.SetItems(new PTNavBar.Item[]{
				new PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 0)}); // Back Icon

			// Tag 0 is the single Close item.
			nBar.OnClickEvent += delegate(int itemtag) {
				PTInvokeOnUIThread(delegate {
					if (itemtag == 0)
						DismissView();
				});
			};

			nBar.AddToView(Parent);

			PTWebView MainText = new PTWebView(Parent, new RectangleF((float)(Resizer.WRatio * 10), Gecko_Templates.WorkingZone(Resizer, this.Frame).Y, (float)(this.Frame.Width - Resizer.WRatio * 10 * 2), Gecko_Templates.WorkingZone(Resizer, this.Frame).Height), true);
			PTImage img = new PTImage(Parent, MainText.Frame, false, false, false);
			// On iOS the rectangle gets square corners when the first character of the version
			// parses to 7 or more, or to 1, so "10.3" counts. Other versions and other systems get
			// a corner radius of 10 scaled by WRatio. For example, "6.1" gives 6 and rounded
			// corners.
			if (PTHardwareInfos.OSType() == "IOS" && (Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1))
				img.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)(Resizer.WRatio * 1), 0);
			else
				img.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)(Resizer.WRatio * 1), (float)(Resizer.WRatio * 10));

			String data = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"><html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fr\" lang=\"fr\"><head></head><body style=\"padding:1em;\">";
			// Literal backslash-n pairs become <br /> first, then any single backslash left over.
			// In the other order, "Check\nfilter" would become "Check<br />nfilter". ToHTML then
			// escapes the text while keeping those breaks.
			data += "<b><font size=\"4\">" + ToHTML(Dictionary.Extension.Translate(Error.ErrorTitle).Replace("\\n", "<br />").Replace("\\", "<br />")) + "</font></b><br /><br />";
			data += "<b>" + ToHTML(Dictionary.Extension.Translate("Description")) + "</b><br />";
			data += ToHTML(Dictionary.Extension.Translate(Error.ErrorDescription).Replace("\\n", "<br />").Replace("\\", "<br />")) + "<br /><br />";
			data += "<b>" + ToHTML(Dictionary.Extension.Translate("What to do")) + "</b><br />";
			data += ToHTML(Dictionary.Extension.Translate(Error.ErrorWhatToDo).Replace("\\n", "<br />").Replace("\\", "<br />")) + "<br /><br />";
			data += "</body></html>";
			// Any ™ still present in the finished markup is written as the named entity.
			data = data.Replace("™", "&trade;");
			MainText.SetHTML(data, "localhost");
			// Alpha 1 makes the web view background nearly transparent, so the rectangle drawn in
			// img shows through.
			MainText.BackgroundColor = new ARGB(1, 255, 0, 0);

			// The rectangle image is added to the parent before the web view, so it sits
			// underneath.
			img.AddToView(Parent);
			AddObj(img);
			MainText.AddToView(Parent);
			AddObj(MainText);

			AddObj(MainTitle);
			AddObj(nBar);
		}

		/// <summary>
		/// Encodes text for HTML but keeps its &lt;br /&gt; tags. The tags are swapped for a marker
		/// token, the rest is encoded, then the marker is turned back into &lt;br /&gt;.
		/// </summary>
		public string ToHTML(string value) {
			value = value.Replace("<br />", "ICICESTUNBR");
			value = System.Web.HttpUtility.HtmlEncode(value);
			value = value.Replace("ICICESTUNBR", "<br />");
			return value;
		}

		/// <summary>
		/// used to detach Events handling for the current View
		/// It has to be called
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
			OnBack = null;
			OnGone = null;
		}

		//===============
		// VIEW MANAGERS
		//===============
		public void DismissView() {
			// The page below is shown first, then this page fades out and is disposed once the
			// fade completes.
			PTInvokeOnUIThread(delegate {
				BackView.Visible = true;
				this.AnimFadeOut(0, 0.2, delegate {
					this.Dispose();
				});
			});
		}

		public void StartView() {

		}

	}
}
