/*
 * Shows one light of a device as a tile: a square image button, a title, and a subtitle with the
 * light's current state. A handler attached to the interface's new-data event reads the light
 * state whenever data arrives for this tile's CommonID. Only when that state changes does it
 * switch the subtitle text and icon on the UI thread. Tapping the image opens a
 * PTView_InMixSubView, and Dispose detaches the handler.
 */
using Zaltatia.UIKit;
using Dictionary;

namespace InTouch_Generic_2.x.x
{
    public class PTView_InMix : PTView
    {
        Resizer Resizer;
        InTouch.Interface.Device_NewData OnNewDatas;
        InTouch.Interface CurrentInterface;
        public PTView_InMix(PTContext Parent, string CommonID, int LightNumber, InTouch.Interface cInterface, System.Drawing.RectangleF Frame, PTView_SpaDetails windowdetail) : base(Parent, Frame)
        {
            CurrentInterface = cInterface;
            // The image is square, Frame.Width on each side, anchored at the top of the frame.
            PTImage InMixBack = new PTImage(Parent, new System.Drawing.RectangleF(Frame.X, Frame.Y, Frame.Width, Frame.Width), true, false, false);
            InMixBack.AddToView(Parent);
            AddObj(InMixBack);

            // Half the height left under 90% of the width; for a 100x150 frame, (150 - 90) * 0.5 =
            // 30, so the title is 30 high at Y + 90. subheight uses the same formula.
            float lightheight = (float)(((float)Frame.Height - (float)(Frame.Width * 0.9)) * 0.5);
            float subheight = (float)(((float)Frame.Height - (float)(Frame.Width * 0.9)) * 0.5);

            // Twice the tile's width and shifted left by half a width, so centered text can run
            // past the tile's edges.
            PTLabel Title = new PTLabel(Parent, new System.Drawing.RectangleF(Frame.X - Frame.Width / 2, Frame.Y + Frame.Width * 0.9f, Frame.Width * 2, lightheight), false);
            Title.FontSize = lightheight * 0.7f;

            Title.SetTextColor(new ARGB(255, 255, 255, 255));
            // A number is added only for lights after the first, e.g. light 2 gives the translated
            // "InMix" plus " 2".
            Title.Text = Extension.Translate("InMix") + (LightNumber > 1 ? " " + LightNumber.ToString() : "");
            Title.Bold = true;
            Title.SetTextAlignement(PTLabel.TextAlignement.Center);
            Title.AddToView(Parent);
            AddObj(Title);


            // Starts at Y + 0.85 * Width + lightheight, 0.05 * Width above the title's bottom
            // edge.
            PTLabel SubTitle = new PTLabel(Parent, new System.Drawing.RectangleF(Frame.X - Frame.Width / 2, Frame.Y + Frame.Width * 0.85f + lightheight, Frame.Width * 2, subheight), false);
            SubTitle.FontSize = subheight * 0.7f;
            SubTitle.SetTextColor(new ARGB(255, 255, 255, 255));
            SubTitle.SetTextAlignement(PTLabel.TextAlignement.Center);
            SubTitle.AddToView(Parent);
            AddObj(SubTitle);


            InMixBack.OnClickEvent += new PTImage.OnClick(d =>
            {

                // The subview gets the same device ID, light number and interface and takes the
                // detail window's frame; refreshview runs on the UI thread once the fade-in
                // callback fires.
                PTView_InMixSubView temp = new PTView_InMixSubView(m_parent, CommonID, LightNumber, cInterface, windowdetail, windowdetail.Frame);
                temp.AddToView(m_parent);
                temp.AnimFadeIn(100.0, 0.2, delegate
                {
                    PTInvokeOnUIThread(() =>
                    {
                        temp.refreshview();
                    });
                });
            });

            // Last state shown, captured by the handler below so events that repeat an unchanged
            // state cause no redraw.
            string currentstate = "";
            OnNewDatas = new InTouch.Interface.Device_NewData(mCommonID =>
            {
                // The event is raised for every device on the interface, so other IDs are ignored.
                if (CommonID == mCommonID)
                {
                    var newcurrentstate = InTouch.Interface.GetLightState(CommonID, LightNumber);
                    if (newcurrentstate != currentstate)
                    {
                        currentstate = newcurrentstate;

                        PTInvokeOnUIThread(() =>
                        {
                            SubTitle.Text = newcurrentstate.Translate();
                            // Any state not listed here still updates the subtitle but leaves the
                            // icon as it was.
                            switch (newcurrentstate)
                            {
                                case "on":
                                case "hi":
                                case "low":
                                    InMixBack.SetImage("btn/light/icn_lighton.png");
                                    break;

                                case "off":
                                    InMixBack.SetImage("btn/light/icn_lightoff.png");
                                    break;
                                case "med":
                                    InMixBack.SetImage("btn/light/icn_lighton.png");
                                    break;
                            }
                        });
                    }
                }
            });

            CurrentInterface.Device_NewDataEvent += OnNewDatas;
            // Invoked once right away so the tile shows the current state without waiting for the
            // next event.
            OnNewDatas(CommonID);

        }
        public override void Dispose()
        {

            // Detaches the handler so the interface stops calling into this tile's image and
            // labels after disposal.
            CurrentInterface.Device_NewDataEvent -= OnNewDatas;
            base.Dispose();

        }
    }
}
