using System;
using System.Collections.Generic;

using System.Threading;
using PeldeFen;

using System.Timers;


namespace PeldeFen
{
    public class News
    {
        static public DateTime LastAsked = DateTime.MinValue;
        static public int LastLangID = -1;
        static public string LastFirmwareID = "";
        static public List<News> CurrentNews = new List<News>();

        public String Title = "";
        public String SubTitle = "";
        public String URL = "";

        public static void PopulateNews(String FirmwareID,int LangID)
        {
            new Thread(() =>
            {
                try
                {      
                    if (LastFirmwareID == FirmwareID)
                    {
                        if (DateTime.UtcNow.Subtract(LastAsked).TotalMinutes < 30)
                        {
                            if (LastLangID == LangID)
                            {
                                return;
                            }
                        }
                    }
                    CurrentNews.Clear();
                    LastFirmwareID = FirmwareID;
                    LastAsked = DateTime.UtcNow;
                    LastLangID = LangID;


                    InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch ax = new InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch();                      
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Language xW = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.English;
                    if (LangID == 1) xW = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.French;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.News[] xS = ax.GetNews(FirmwareID, xW);

                    for (int i = 0; i <= xS.GetUpperBound(0); i++)
                    {
                        News xd = new News();
                        xd.Title = xS[i].Title;
                        xd.SubTitle = xS[i].Subtitle;
                        xd.URL = xS[i].URL;
                        CurrentNews.Add(xd);
                    }
                }
                catch (Exception)
                {
                }
            }).Start();
        }
    }
}
