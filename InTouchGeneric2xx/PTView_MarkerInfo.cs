/*
 * Builds a panel for a map marker and its store: the marker's title, a subtitle naming the store
 * type, a bordered box with address, phone and store subtitle, and a bottom navigation bar. Three
 * handlers are registered on the parent's Linker: returning from background calls StartView, the
 * gone event disposes the panel, and the back key dismisses it. DismissView shows the view behind,
 * fades this panel out, disposes it and refreshes the back view. Dispose removes the Linker
 * handlers.
 */
using Dictionary;
using PeldeFen;
using Zaltatia.UIKit;
using System.Drawing;

namespace InTouch_Generic_2.x.x
{
    public class PTView_MarkerInfo : PTView
    {
        Resizer Resizer;
        PTViewEventLinker.OnBackFromBackground OnBack;
        PTViewEventLinker.OnGone OnGone;
        PTViewEventLinker.OnBackKey OnBackKey;
        public PTView_MarkerInfo(PTContext Parent, RectangleF Frame, PTMap.DescriptiveMarker CurrentMarker, PeldeFen.Store CurrentStore) : base(Parent, Frame)
        {            
            // Handlers are kept in fields so Dispose can unsubscribe the same delegate instances.
            OnBack = () => { StartView(); };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            OnGone = () => { Dispose(); };
            m_parent.Linker.OnGoneEvent += OnGone;

            OnBackKey = () =>
            {
                // A hidden panel ignores the back key.
                if (!Visible) { return; }
                DismissView();
            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

            // Layout numbers below are in a 320x480 design space and are multiplied by WRatio or
            // HRatio from this Resizer.
            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);
            AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
            PTLabel Title = Gecko_Templates.SetTitle(Parent, this, Resizer, CurrentMarker.Title);
            Title.FontSize = (float)(Resizer.WRatio * 18);

            // Stays empty for any StoreType not listed, leaving a blank subtitle.
            string type = "";
            switch (CurrentStore.Typer)
            {
                case StoreType.Manufacturer:
                    type = Extension.Translate("Manufacturer");
                    break;

                case StoreType.Distributor:
                    type = Extension.Translate("Distributor");
                    break;

                case StoreType.Technician:
                    type = Extension.Translate("Technician");
                    break;

                case StoreType.Store_Technician:
                    type = Extension.Translate("Store/Tech");
                    break;
            }
            PTLabel SubTitle = Gecko_Templates.SetSubTitle(Parent, this, Resizer, type);
            //navbar
            PTNavBar Navi = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            // Two items, or three when the store has a phone number; index 2 is only filled in
            // that case.
            PTNavBar.Item[] mitems = new PTNavBar.Item[2 + (string.IsNullOrEmpty(CurrentStore.Phone)?0:1)];
            mitems[0] = new PTNavBar.Item(Extension.Translate("Close"), "icons/icn_close.png", 0);
            mitems[1] = new PTNavBar.Item(Extension.Translate("Directions"), "icons/icn_close.png", 0);
            if (!string.IsNullOrEmpty(CurrentStore.Phone)) { mitems[2] = new PTNavBar.Item(Extension.Translate("Call"), "icons/icn_close.png", 0); }
            // The click handler only dismisses when the clicked item's tag is 0.
            Navi.SetItems(mitems); Navi.OnClickEvent += (itemtag) =>
            {
                this.PTInvokeOnUIThread(() =>
                {
                    if (itemtag == 0) { DismissView(); }
                });
            };
            //Info
            PTImage Info = new PTImage(Parent, new RectangleF(Title.Frame.X, (float)(SubTitle.Frame.Y + SubTitle.Frame.Height + Resizer.HRatio * 20), (float)(Frame.Width - Title.Frame.X * 2), (float)((Navi.Frame.Y - (SubTitle.Frame.Y + SubTitle.Frame.Height)) - ((Title.Frame.X * 2.5)))), false, false, false);
            Info.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(80, 255, 255, 255), (float)(Resizer.WRatio * 1), (float)(Resizer.WRatio * 10));
            // Inset 10 design units inside the box on every side.
            PTLabel lblInfo = new PTLabel(Parent, new RectangleF((float)(Info.Frame.X + Resizer.WRatio * 10), (float)(Info.Frame.Y + Resizer.HRatio * 10), (float)(Info.Frame.Width - Resizer.WRatio * 20), (float)(Info.Frame.Height - Resizer.HRatio * 20)), false);
            
            // Address, phone and store subtitle are separated by blank lines; an empty phone still
            // leaves its separators.
            lblInfo.Text = CurrentStore.Adress + "\n\n" + CurrentStore.Phone + "\n\n" + CurrentStore.SubTitle;
            lblInfo.Multiline = 0;
            lblInfo.SetTextAlignement(PTLabel.TextAlignement.Center);
            Navi.AddToView(Parent);
            Info.AddToView(Parent);
            lblInfo.AddToView(Parent);
            AddObj(Title);
            AddObj(SubTitle);
            AddObj(Navi);
            AddObj(Info);
            AddObj(lblInfo);

        }
        public void DismissView()
        {

            {
                // The back view is made visible before the fade so it shows under the panel; after
                // the 0.2 fade the panel is disposed and the back view refreshed.
                this.PTInvokeOnUIThread(() =>
                {
                    ((PTView)BackView).Visible = true;
                    AnimFadeOut(0, 0.2, () =>
                    {
                        Dispose();
                        ((PTView)BackView).Visible = true;
                        ((PTView)BackView).Refresh(m_parent);
                    });
                });
            }

        }
        public override void Dispose()
        {
            // Base disposal runs first, then the three Linker handlers are detached.
            base.Dispose();
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
            OnBack = null;
            OnGone = null;
        }

        public void StartView()
        {
        }
    }
}
