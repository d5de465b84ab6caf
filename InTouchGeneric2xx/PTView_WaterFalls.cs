using System;
using Dictionary;
using Zaltatia.UIKit;
using InTouch;

namespace InTouch_Generic_2.x.x
{
    public class PTView_WaterFalls : PTView
    {
        Interface.Device_NewData OnNewDatas;
        Interface CurrentInterface;

        public PTView_WaterFalls(PTContext Parent, string CommonID, int WaterFallNumber, Interface cInterface, System.Drawing.RectangleF Frame)
        : base(Parent, Frame)
        {
            CurrentInterface = cInterface;

            PTImage WaterFallback = new PTImage(Parent, new System.Drawing.RectangleF(Frame.X + Frame.Width * 0.07f, Frame.Y + Frame.Width * 0.07f, Frame.Width * 0.86f, Frame.Width * 0.86f), true, false, false);
            WaterFallback.SetImage("btn/waterfall/icn_waterfall.png");
            WaterFallback.AddToView(Parent);
            AddObj(WaterFallback);

            float iHeight = (float)((Frame.Height - (Frame.Width * 0.9f)) * 0.5f);
            PTLabel Titre = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.9f), (float)(Frame.Width * 2f), iHeight), false);
            Titre.FontSize = (float)(iHeight * 0.7f);
            Titre.SetTextColor(new ARGB(255, 255, 255, 255));
            Titre.Text = Dictionary.Extension.Translate("Waterfall");
            Titre.Bold = true;
            Titre.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            Titre.AddToView(Parent);
            AddObj(Titre);

            PTLabel SubTitle = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.85f) + iHeight, (float)(Frame.Width * 2f), iHeight), false);
            SubTitle.FontSize = (float)(iHeight * 0.7f);
            SubTitle.SetTextColor(new ARGB(255, 255, 255, 255));
            SubTitle.Text = Dictionary.Extension.Translate(Interface.GetWaterFallState(CommonID, WaterFallNumber));
            SubTitle.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            SubTitle.AddToView(Parent);
            AddObj(SubTitle);

            WaterFallback.OnClickEvent += new PTImage.OnClick(delegate(PTImage d){Interface.ToggleWaterFall(CommonID, WaterFallNumber);});

            OnNewDatas = new Interface.Device_NewData(delegate(string mCommonID)
            {
                if (CommonID == mCommonID)
                {
                    string newstate = Interface.GetWaterFallState(CommonID, WaterFallNumber);
                    PTInvokeOnUIThread(delegate()
                    {
                        SubTitle.Text = Dictionary.Extension.Translate(newstate);
                    });
                }
            });
            CurrentInterface.Device_NewDataEvent += OnNewDatas;
        }

        public override void Dispose()
        {
            CurrentInterface.Device_NewDataEvent -= OnNewDatas;
            base.Dispose();
        }
    }
}
