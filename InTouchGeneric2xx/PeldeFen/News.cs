/*
 * Fetches a news list from a web service on a background thread and stores it in the static
 * CurrentNews. A request with the same firmware ID and language within 30 minutes of the last one
 * is skipped. The call returns at once and gives no completion signal, so callers read CurrentNews
 * later.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using PeldeFen;

using System.Timers;


namespace PeldeFen
{
    public class News
    {
        /// <summary>
        /// These three fields form the cache key and time checked by PopulateNews.
        /// </summary>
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
                    // Skips only when all three match. For example, the same firmware and language
                    // 10 minutes later returns early, but 31 minutes later or with another LangID
                    // it refetches.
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
                    // The list is cleared and the cache fields are set before the service call. If
                    // the call throws, CurrentNews stays empty and the same request is still
                    // skipped for 30 minutes.
                    CurrentNews.Clear();
                    LastFirmwareID = FirmwareID;
                    LastAsked = DateTime.UtcNow;
                    LastLangID = LangID;


                    InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch service = new InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch();                      
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Language language = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.English;
                    // Only LangID equal to NewsLanguageCode.FR selects French. Any other value
                    // gets English.
                    if (LangID == InTouch.Messages.NewsLanguageCode.FR) language = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.French;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.News[] found = service.GetNews(FirmwareID, language);

                    // GetUpperBound(0) is the last index, so an empty array gives -1 and adds
                    // nothing.
                    for (int i = 0; i <= found.GetUpperBound(0); i++)
                    {
                        News item = new News();
                        item.Title = found[i].Title;
                        item.SubTitle = found[i].Subtitle;
                        item.URL = found[i].URL;
                        CurrentNews.Add(item);
                    }
                }
                catch (Exception)
                {
                }
            }).Start();
        }
    }
}
