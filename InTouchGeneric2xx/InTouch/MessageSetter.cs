/*
 * Turns the state of a spa controller into a list of status messages for display, and keeps that
 * list current as the controller reports new data or a new theme. MessageSetter subscribes to two
 * events of the controller passed to its constructor. On each refresh it runs the error check
 * first; while an error is present, only the error message is built and the other builders are
 * skipped. Otherwise it rebuilds the news, smart winter, maintenance and water-care entries, or
 * the experience entry on a theme change. Each Message can carry a callback that raises
 * RequestPageEvent with a page name and a parameter. Duplicates are avoided by comparing title,
 * subtitle and kind, or by title alone for maintenance entries.
 */
using System;
using System.Collections.Generic;
using Dictionary;
using SoldaVan;
using DradaLix;
using PeldeFen;
using InTouch_Generic_2.x.x;
using Translators;

namespace InTouch
{
    /// <summary>
    /// Owns CurrentlyShown and edits it in place on every refresh, so consumers read this one list
    /// rather than receiving new ones.
    /// </summary>
    public class MessageSetter
    {
        /// <summary>
        /// Controller kept from the constructor so that ForceRefresh can rebuild messages without
        /// being passed one.
        /// </summary>
        private SoldaVan.InTouch t_crtl;

        /// <summary>
        /// Raised by message callbacks with a page name and an argument: "ERROR", "PUB" with a news
        /// URL, "MAINTENANCES" with the item name, or "SCHEDULESLIST" with an empty string.
        /// </summary>
        public delegate void RequestPage(string pageview,string param);
        public event RequestPage RequestPageEvent;
        /// <summary>
        /// Shared output of every builder below; entries are removed and added by kind or title,
        /// and some builders also drop null entries while they do so.
        /// </summary>
        public List<Message> CurrentlyShown = new List<Message>();

        /// <summary>
        /// Both handlers run the error check first, because ErrorMessage returning true means an
        /// error message has replaced the others and nothing else should be added.
        /// </summary>
        public MessageSetter(SoldaVan.InTouch tcrtl)
	    {
            t_crtl = tcrtl;

            // On new data, everything except the experience entry is rebuilt, in this order.
            tcrtl.NewDatasEvent += new SoldaVan.InTouch.NewDatas(delegate{
                if (ErrorMessage(tcrtl) == false)
                {
                    NewsMessage(tcrtl);
                    SmartWinter(tcrtl);
                    MaintenancesMessage(tcrtl);
                    WatercaresMessage(tcrtl);
                }
            });
            // A theme change only affects the experience entry, so only that builder runs here.
            tcrtl.NewThemeEvent += new SoldaVan.InTouch.NewTheme(delegate
            {
                if (ErrorMessage(tcrtl) == false)
                {
                    ExperienceMessage(tcrtl);
                }
            });
	    }

        /// <summary>
        /// Runs the same steps as both event handlers together, so a caller can rebuild the list
        /// without waiting for an event.
        /// </summary>
        public void ForceRefresh()
        {
            if (ErrorMessage(t_crtl) == false)
            {
                ExperienceMessage(t_crtl);
                NewsMessage(t_crtl);
                SmartWinter(t_crtl);
                MaintenancesMessage(t_crtl);
                WatercaresMessage(t_crtl);
            }
        }

        /// <summary>
        /// Returns true when the controller reports an error, either through
        /// PackControler.Error.in_error or through a non-empty list from Interface.InClearErrors.
        /// If tcrtl or its PackControler is null, the method counts this as no error and only
        /// clears Error entries.
        /// </summary>
        private bool ErrorMessage(SoldaVan.InTouch tcrtl)
        {
            // Error.in_error is read only when Error is non-null; otherwise only the InClearErrors
            // count decides.
            if (tcrtl != null && tcrtl.PackControler != null  && (( tcrtl.PackControler.Error != null && tcrtl.PackControler.Error.in_error == true) || (Interface.InClearErrors(tcrtl.CommonID).Count > 0))) 
            {
                // Removes the seven listed kinds (and any null entries) so the error message is
                // shown on its own; entries of kinds not listed here stay.
                ClearType(MessageKind.Experience);
                ClearType(MessageKind.Pub);
                ClearType(MessageKind.Unknown);
                ClearType(MessageKind.Filtration);
                ClearType(MessageKind.SmartWinter);
                ClearType(MessageKind.Maintenance);
                ClearType(MessageKind.Economy);

                // The callback asks the host to open the "ERROR" page with no argument.
                Message.Delegater del = delegate
                {
                    if (RequestPageEvent != null)
                    {
                        RequestPageEvent("ERROR", "");
                    }
                };
                Message m = new Message("An error condition is present".Translate(), "Tap here to see the details".Translate(), "icons/icn_warning.png",AccessoryIconType.details,del, MessageKind.Error);
                // The check is by title, subtitle and kind, so repeated refreshes during the same
                // error keep a single error entry.
                if (MessageThere(m) == false)
                {
                    CurrentlyShown.Add(m);
                }
                return true;
            }
            else
            {
                // Once the error clears, the error entry is removed and the caller goes on to
                // rebuild the other kinds.
                ClearType(MessageKind.Error);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the experience entry from scratch: every Experience entry is removed, then one
        /// is added only while CurrentExperience is non-empty.
        /// </summary>
        private void ExperienceMessage(SoldaVan.InTouch tcrtl)
        {
            CurrentlyShown.RemoveAll(obj => obj.Kind == MessageKind.Experience);
            if (tcrtl.CurrentExperience != "")
            {
                // The callback stops the running experience by clearing it and switching its
                // outputs off through PackControler.
                Message.Delegater del = delegate
                {
                    string prefix = "UD";
                    // Attribute names use the prefix "UD_" when the key "UD_P1" exists in the
                    // attribute list, and "UD" otherwise; every lookup below depends on this
                    // choice.
                    if ( tcrtl.PackControler.XML.AttributesList.ContainsKey("UD_P1")) 
                    {
                        prefix = "UD_";
                    }
                    // Checked again at call time, because the experience may already have been
                    // cleared between building the message and running its callback.
                    if ( tcrtl.CurrentExperience != "")
                    {
                        tcrtl.SetExperience("");
                    }
                    // Sets the five attributes prefix+"P1" to prefix+"P5" to "OFF" through
                    // SetArrayValueToString; i runs from 1 to 5.
                    for (int i = 1; i < 6; i++)
                    {
                        tcrtl.PackControler.SetArrayValueToString(tcrtl.PackControler.XML.AttributesList[prefix+ "P" + i.ToString()],"OFF");
                    }
                    // These calls go through SetArrayValue with a third argument of false, unlike
                    // the loop above; P1 is set through both paths.
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList[prefix+"P1"], "OFF",
                                                      false);
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList[prefix+"BL"], "OFF",
                                                  false);
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList[prefix+"LI"], "OFF",
                                                      false);
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList[prefix+"L120"], "OFF",
                                                      false);
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList[prefix+"WATERFALL"], "OFF",
                                                      false);
                    // QUIETSTATE is looked up without the prefix and is set to "NOT_SET" rather
                    // than "OFF".
                    tcrtl.PackControler.SetArrayValue(tcrtl.PackControler.XML.AttributesList["QUIETSTATE"], "NOT_SET", false);
                };
                // The thumbnail path comes from the untranslated experience name with spaces
                // removed and in lower case, so "Night Sky" gives "themes/thmb_nightsky.png"; the
                // title shows the translated name.
                Message m = new Message("Experience".Translate() + " : " + tcrtl.CurrentExperience.Translate(),
                                        "Tap here to stop this experience".Translate(),
                                        "themes/thmb_" + tcrtl.CurrentExperience.Replace(" ", "").ToLower() + ".png",AccessoryIconType.close,del, MessageKind.Experience);
                CurrentlyShown.Add(m);
            }
        }
        
        /// <summary>
        /// Matches the shown Pub entries to the current news: stale ones are removed and new ones
        /// are added. Under the early return, the Pub entries already in the list are left
        /// untouched.
        /// </summary>
        private void NewsMessage(SoldaVan.InTouch tcrtl)
        {
            if (Const.VersionType == "d_one") return; //No news for d_one

            // The news language is English when translating "Yes" returns "Yes" unchanged, and
            // French for any other result.
            News.PopulateNews(Interface.GetPackCoreID(tcrtl.CommonID).ToString(), "Yes".Translate()=="Yes"  ? Messages.NewsLanguageCode.EN : Messages.NewsLanguageCode.FR);
            if (News.CurrentNews.Count > 0)
            {
                // Drops Pub entries whose title and subtitle pair no longer appears in the current
                // news; null entries are kept by this call.
                CurrentlyShown.RemoveAll(obj => obj != null && obj.Kind == MessageKind.Pub && !News.CurrentNews.Exists(n => n != null && n.Title == obj.Title && n.SubTitle == obj.SubTitle));
                for (int i = 0; i < News.CurrentNews.Count; i++)
                {
                    if (News.CurrentNews[i] != null)
                    {
                        // The URL is copied into a local inside the loop so each callback captures
                        // its own value; capturing i would make every callback read the index
                        // after the loop had ended.
                        string tmp = News.CurrentNews[i].URL;
                        Message.Delegater del = delegate
                        {
                            if (RequestPageEvent != null)
                            {
                                RequestPageEvent("PUB", tmp);
                            }
                        };
                        Message m = new Message(News.CurrentNews[i].Title, News.CurrentNews[i].SubTitle, "icons/icn_news.png",AccessoryIconType.details,del, MessageKind.Pub);
                        // News items already shown with the same title, subtitle and kind are not
                        // added twice.
                        if (MessageThere(m) == false)
                        {
                            CurrentlyShown.Add(m);
                        }
                    }
                }
            }
            else
            {
                // With no news available, every Pub entry is removed.
                ClearType(MessageKind.Pub);
            }
        }

        /// <summary>
        /// Shows one SmartWinter entry while the SWMACTIVE flag is set, and removes it when the
        /// flag is clear. When either attribute key is absent, the list is left as it is.
        /// </summary>
        private void SmartWinter(SoldaVan.InTouch CurrentControler)
        {
            if (CurrentControler != null && CurrentControler.PackControler != null)
            {
                if (CurrentControler.PackControler.XML.AttributesList.ContainsKey("SWMACTIVE") && CurrentControler.PackControler.XML.AttributesList.ContainsKey("SWMRISK"))
                {
                    if (CurrentControler.PackControler.XML.AttributesList["SWMACTIVE"].GetBoolFromArray(CurrentControler.PackControler.CurrentStatusArray))
                    {
                        string tmprisk = CurrentControler.PackControler.XML.AttributesList["SWMRISK"].GetEnumValueFromArray(CurrentControler.PackControler.CurrentStatusArray);
                        // Purge period in minutes by risk level: "ME" gives 60, "HI" gives 30,
                        // "EXTREME" gives 15, and any other value, including an unknown one, gives
                        // 120.
                        string tmpValue = "120";
                        if (tmprisk == "ME") tmpValue = "60";
                        if (tmprisk == "HI") tmpValue = "30";
                        if (tmprisk == "EXTREME") tmpValue = "15";
                        Message m = new Message("Smart Winter Mode is active".Translate(), "Purge Period is".Translate()+" " + tmpValue+ " minutes".Translate(), "icons/icn_smartwinter.png",AccessoryIconType.none,null, MessageKind.SmartWinter);
                        // Only when the text differs from what is shown are the old SmartWinter
                        // entries replaced, so a risk change from "ME" to "HI" swaps the 60-minute
                        // entry for a 30-minute one.
                        if (MessageThere(m) == false)
                        {
                            CurrentlyShown.RemoveAll(obj => obj.Kind == MessageKind.SmartWinter);
                            CurrentlyShown.Add(m);
                        }
                    }
                    else
                    {
                        CurrentlyShown.RemoveAll(obj => obj.Kind == MessageKind.SmartWinter);
                    }
                }
            }
        }

        /// <summary>
        /// For each maintenance item, the due date is its last-done date plus its delay in days. An
        /// entry appears once now plus five days passes the due date, and it reads "overdue" once
        /// today's date at midnight reaches the due date. Nothing changes when MemDrive or
        /// MaintenanceInfos is null.
        /// </summary>
        private void MaintenancesMessage(SoldaVan.InTouch CurrentControler)
        {
            if (CurrentControler.MemDrive != null && CurrentControler.MemDrive.MaintenanceInfos != null)
            {
                bool stop = false;
                // Example: clean on day 1 with cleandelay 30 gives a due date of day 31; at noon
                // on day 26 the check compares day 31 noon with day 31 and shows "coming up", and
                // on day 31 it switches to "overdue".
                if (DateTime.Now.AddDays(5) >
                    CurrentControler.MemDrive.MaintenanceInfos.clean.AddDays(
                        Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.cleandelay)))
                {
                    Message.Delegater del = delegate
                    {
                        if (RequestPageEvent != null)
                        {
                            RequestPageEvent("MAINTENANCES", "clean");
                        }
                    };
                    string comment = "";
                    string icon = "icons/icn_cleanfilter.png";
                    // Compares the calendar date (time of day dropped) with the due date, so a due
                    // date that has a time of day only counts as overdue on the following date.
                    if (DateTime.Now.Date >=
                        CurrentControler.MemDrive.MaintenanceInfos.clean.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.cleandelay)))
                    {
                        // An overdue cleaning sets stop, which suppresses and removes the rinse
                        // entry further down.
                        stop = true;
                        comment = "Your maintenance is overdue!".Translate();
                    }
                    else
                    {
                        comment = "You have maintenance coming up!".Translate();
                    }
                    Message m = new Message("Don't forget to clean your filter".Translate(),
                                            comment, icon,AccessoryIconType.details,del, MessageKind.Maintenance);

                    // Matches on title alone and, when found, rewrites that entry's subtitle in
                    // place, so a change from "coming up" to "overdue" keeps the entry and its
                    // position instead of adding a second one.
                    if (MessageThereOnlyByTitle("Don't forget to clean your filter".Translate(), comment) == false)
                    {
                        CurrentlyShown.Add(m);
                    }
                }
                else
                {
                    // When the cleaning is no longer near its due date, the entry is removed by
                    // its translated title.
                    CurrentlyShown.RemoveAll(obj => obj.Title == "Don't forget to clean your filter".Translate());
                }
                
                // The rinse reminder is shown only when the cleaning is not overdue.
                if (stop == false)
                {
                    if (DateTime.Now.AddDays(5) >
                        CurrentControler.MemDrive.MaintenanceInfos.rinse.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.rinsedelay)))
                    {
                        Message.Delegater del = delegate
                        {
                            if (RequestPageEvent != null)
                            {
                                RequestPageEvent("MAINTENANCES", "rinse");
                            }
                        };
                        string comment = "";
                        string icon = "icons/icn_rinsefilter.png";
                        if (DateTime.Now.Date >=
                            CurrentControler.MemDrive.MaintenanceInfos.rinse.AddDays(
                                Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.rinsedelay)))
                        {
                            comment = "Your maintenance is overdue!".Translate();
                        }
                        else
                        {
                            comment = "You have maintenance coming up!".Translate();
                        }
                        Message m = new Message("Don't forget to rinse your filter".Translate(),
                                                comment, icon,AccessoryIconType.details,del, MessageKind.Maintenance);
                        if (MessageThereOnlyByTitle("Don't forget to rinse your filter".Translate(), comment) == false)
                        {
                            CurrentlyShown.Add(m);
                        }
                    }
                    else
                    {
                        CurrentlyShown.RemoveAll(obj => obj.Title == "Don't forget to rinse your filter".Translate());
                    }
                }
                else
                {
                    CurrentlyShown.RemoveAll(obj => obj.Title == "Don't forget to rinse your filter".Translate());
                }


                // Water change and check-up follow the same five-day and overdue rules, and do not
                // depend on stop.
                if (DateTime.Now.AddDays(5) >
                    CurrentControler.MemDrive.MaintenanceInfos.change.AddDays(
                        Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.changedelay)))
                {
                    Message.Delegater del = delegate
                    {
                        if (RequestPageEvent != null)
                        {
                            RequestPageEvent("MAINTENANCES", "change");
                        }
                    };

                    string comment = "";
                    string icon = "icons/icn_change_water.png";
                    if (DateTime.Now.Date >=
                        CurrentControler.MemDrive.MaintenanceInfos.change.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.changedelay)))
                    {
                        comment = "Your maintenance is overdue!".Translate();
                    }
                    else
                    {
                        comment = "You have maintenance coming up!".Translate();
                    }
                    Message m = new Message("Don't forget to change the water".Translate(), comment,
                        icon,AccessoryIconType.details,del, MessageKind.Maintenance);

                    if (MessageThereOnlyByTitle("Don't forget to change the water".Translate(), comment) == false)
                    {
                        CurrentlyShown.Add(m);
                    }
                }
                else
                {
                    // This removal also drops any null entries, because the condition returns true
                    // for null.
                    CurrentlyShown.RemoveAll(obj => (obj != null) ? obj.Title == "Don't forget to change the water".Translate() : true);
                }

                if (DateTime.Now.AddDays(5) >
                    CurrentControler.MemDrive.MaintenanceInfos.check.AddDays(
                        Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.checkdelay)))
                {
                    Message.Delegater del = delegate
                    {
                        if (RequestPageEvent != null)
                        {
                            RequestPageEvent("MAINTENANCES", "check");
                        }
                    };
                    string comment = "";
                    string icon = "icons/icn_checkup.png";
                    if (DateTime.Now.Date >=
                        CurrentControler.MemDrive.MaintenanceInfos.check.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.checkdelay)))
                    {
                        comment = "Your maintenance is overdue!".Translate();
                    }
                    else
                    {
                        comment = "You have maintenance coming up!".Translate();
                    }
                    Message m = new Message("Your spa is due for a check-up".Translate(), comment, icon,AccessoryIconType.details,del, MessageKind.Maintenance);

                    if (MessageThereOnlyByTitle("Your spa is due for a check-up".Translate(), comment) == false)
                    {
                        CurrentlyShown.Add(m);
                    }
                }
                else
                {
                    CurrentlyShown.RemoveAll(obj => obj.Title == "Your spa is due for a check-up".Translate());
                }

                // Ozone and vision reminders are built only for this version type; for other
                // types, entries already shown under these titles are not removed here.
                if (Const.VersionType == "d_one")
                {
                    if (DateTime.Now.AddDays(5) >
                        CurrentControler.MemDrive.MaintenanceInfos.ozone.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.ozonedelay)))
                    {
                        Message.Delegater del = delegate
                        {
                            if (RequestPageEvent != null)
                            {
                                RequestPageEvent("MAINTENANCES", "ozone");
                            }
                        };
                        string comment = "";
                        string icon = "icons/icn_o3.png";
                        if (DateTime.Now.Date >=
                            CurrentControler.MemDrive.MaintenanceInfos.ozone.AddDays(
                                Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.ozonedelay)))
                        {
                            comment = "Your maintenance is overdue!".Translate();
                        }
                        else
                        {
                            comment = "You have maintenance coming up!".Translate();
                        }
                        Message m = new Message("Your ozonator is due for a maintenance".Translate(), comment, icon,AccessoryIconType.details,del,
                                                MessageKind.Maintenance);

                        if (MessageThereOnlyByTitle("Your ozonator is due for a maintenance".Translate(), comment) == false)
                        {
                            CurrentlyShown.Add(m);
                        }
                    }
                    else
                    {
                        CurrentlyShown.RemoveAll(obj => obj.Title == "Your ozonator is due for a maintenance".Translate
                            ());
                    }

                    if (DateTime.Now.AddDays(5) >
                        CurrentControler.MemDrive.MaintenanceInfos.vision.AddDays(
                            Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.visiondelay)))
                    {
                        Message.Delegater del = delegate
                        {
                            if (RequestPageEvent != null)
                            {
                                RequestPageEvent("MAINTENANCES", "vision");
                            }
                        };
                        string comment = "";
                        string icon = "icons/icn_vision.png";
                        if (DateTime.Now.Date >=
                            CurrentControler.MemDrive.MaintenanceInfos.vision.AddDays(
                                Convert.ToDouble(CurrentControler.MemDrive.MaintenanceInfos.visiondelay)))
                        {
                            comment = "Your maintenance is overdue!".Translate();
                        }
                        else
                        {
                            comment = "You have maintenance coming up!".Translate();
                        }
                        Message m = new Message("Your Vision system is due for a maintenance".Translate(), comment, icon,AccessoryIconType.details,
                                                del, MessageKind.Maintenance);

                        if (MessageThereOnlyByTitle("Your Vision system is due for a maintenance".Translate(), comment) == false)
                        {
                            CurrentlyShown.Add(m);
                        }
                    }
                    else
                    {
                        CurrentlyShown.RemoveAll(
                            obj => obj.Title == "Your Vision system is due for a maintenance".Translate());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the Filtration and Economy entries from the selected water-care schedule, or a
        /// prompt to choose one. The schedule path needs a selected Index, Compatible equal to 2,
        /// at least one stored schedule and a PackControler.
        /// </summary>
        private void WatercaresMessage(SoldaVan.InTouch CurrentControler)
        {
            if (CurrentControler != null && CurrentControler.Scheduling != null)
            {
                // When any of these conditions fails, the list is left unchanged.
                if ( CurrentControler.Scheduling.Index != -1 && CurrentControler.Compatible == 2 && CurrentControler.Scheduling.SchedulesInMemory.Count > 0 && CurrentControler.PackControler != null)
                {
                    // The schedule entries are built when filter access is "REMOTE" or when
                    // ForceRemote is set.
                    if (CurrentControler.PackControler.XML.AttributesList["FILTERACCESS"].GetEnumValueFromArray(
                        CurrentControler.PackControler.CurrentStatusArray) == "REMOTE" ||
                        CurrentControler.Scheduling.ForceRemote == true)
                    {
                        // ForceRemote is reset at once, so a forced request causes a single pass
                        // through this branch.
                        CurrentControler.Scheduling.ForceRemote = false;
                        DayOfWeek day = DateTime.Now.DayOfWeek;
                        // Purge-only mode is detected case-insensitively, since the value is
                        // upper-cased before comparison; it changes both the title and the kind of
                        // cycle searched for.
                        bool purge = CurrentControler.PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(
                                    CurrentControler.PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY";
                        // Each suspension flag is false when its attribute key is absent.
                        bool suspendedbyud =  CurrentControler.PackControler.XML.AttributesList.ContainsKey("FILTSUSPENDBYUD") && CurrentControler.PackControler.XML.AttributesList["FILTSUSPENDBYUD"].GetBoolFromArray(CurrentControler.PackControler.CurrentStatusArray);
                        bool suspendedbyot = CurrentControler.PackControler.XML.AttributesList.ContainsKey("FILTSUSPENDEDBYOT") && CurrentControler.PackControler.XML.AttributesList["FILTSUSPENDEDBYOT"].GetBoolFromArray(CurrentControler.PackControler.CurrentStatusArray);
                        bool suspendedbyerr = CurrentControler.PackControler.XML.AttributesList.ContainsKey("FILTSUSPENDEDBYERR") && CurrentControler.PackControler.XML.AttributesList["FILTSUSPENDEDBYERR"].GetBoolFromArray(CurrentControler.PackControler.CurrentStatusArray);
                        // Index is limited to at most 4 and written back to Scheduling, so a
                        // stored 7 becomes 4 for this and later calls.
                        if (CurrentControler.Scheduling.Index >= 5) CurrentControler.Scheduling.Index = 4;
                        SoldaVan.Schedules sch = CurrentControler.Scheduling.SchedulesInMemory[CurrentControler.Scheduling.Index];
                        // The day variable set above is overwritten by the out parameter with the
                        // day of the next filtration.
                        SoldaVan.Schedules.SchedulesUnits tmp = CurrentControler.Scheduling.SchedulesInMemory[CurrentControler.Scheduling.Index].FindNextFiltration(purge,out day);

                        if (tmp != null)
                        {
                            Message m = null;
                            string title = "Filtration".Translate();
                            if (purge) title = "Purge".Translate();

                            // A suspended cycle only reads "suspended" while it is in progress; a
                            // suspended future cycle still shows its start time.
                            if ((suspendedbyerr || suspendedbyot || suspendedbyud) && Schedules.SchedulesUnits.ScheduleInProgress(tmp, purge, true))
                            {
                                m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate()+ @" " + @"suspended".Translate (), sch.IconPath ,AccessoryIconType.none,null, MessageKind.Filtration);
                            }
                            else if (Schedules.SchedulesUnits.ScheduleInProgress(tmp, purge, true))
                            {
                                if (purge == false)
                                {
                                    // Adjusts end times that end in 28 or 58 minutes to the half
                                    // or full hour. For example, 10:28 shows as 10:30, and 23:58
                                    // sets onemore to -58 and onereallymore to -23, which shows as
                                    // 0:00.
                                    int onemore = 0;
                                    int onereallymore = 0;
                                    if (tmp.EndHour.Minutes == 28 || tmp.EndHour.Minutes == 58)
                                    {
                                        onemore = 2;
                                    }                                    
                                    if (tmp.EndHour.Minutes + onemore == 60)
                                    {
                                        onemore= -58;
                                        onereallymore = 1;
                                        if (tmp.EndHour.Hours + onereallymore >= 24)
                                        {
                                            onereallymore -= 24;
                                        }
                                    }
                                    // ShowTime receives the adjusted hour and minute, and the
                                    // controller's 12- or 24-hour setting.
                                    m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate() + @" " + @"will stop at".Translate() + " : " + UnitConverter.ShowTime(tmp.EndHour.Hours+onereallymore, tmp.EndHour.Minutes + onemore, Interface.InTouchCurrentlyIn24Hr(CurrentControler.CommonID)), sch.IconPath, AccessoryIconType.none, null, MessageKind.Filtration);
                                }
                                else
                                {
                                    // Purge cycles get no stop time, only "in progress".
                                    m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate() + @" " + @"in progress".Translate() + ".", sch.IconPath, AccessoryIconType.none, null, MessageKind.Filtration);
                                }
                            }
                            else
                            {
                                // A cycle that is not running shows its start time and the
                                // translated name of its day.
                                m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate() + @" " + @"will start at".Translate() + @" : " + UnitConverter.ShowTime(tmp.StartHour.Hours, tmp.StartHour.Minutes, Interface.InTouchCurrentlyIn24Hr(CurrentControler.CommonID)) + @" " + "(" + (day.ToString()).Translate() + ")", sch.IconPath, AccessoryIconType.none, null, MessageKind.Filtration);
                            }

                            // Watercare entries are removed on every pass, so only the split
                            // Filtration and Economy kinds remain.
                            CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Watercare);
                            m.Kind = MessageKind.Filtration;
                            if (MessageThere(m) == false)
                            {
                                // The old Filtration entries are replaced only when the new text
                                // differs, which avoids needless changes to the list on each
                                // refresh.
                                CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Filtration);
                                CurrentlyShown.Add(m);
                            }
                        }
                        else
                        {
                            // With no upcoming filtration, the Filtration entries are removed.
                            CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Filtration);
                        }

                        // Economy cycles are searched separately and are shown under their own
                        // kind, so a Filtration entry and an Economy entry can be shown together.
                        tmp = CurrentControler.Scheduling.SchedulesInMemory[CurrentControler.Scheduling.Index].FindNextEconomy(out day);
                        if (tmp == null)
                        {
                            day = DateTime.Now.DayOfWeek;
                            tmp = CurrentControler.Scheduling.SchedulesInMemory[CurrentControler.Scheduling.Index].FindNextEconomy(out day);
                        }

                        if (tmp != null)
                        {
                            Message m = null;
                            string title = "Economy".Translate();
                            // The third argument is false here, while the filtration checks pass
                            // true.
                            if (Schedules.SchedulesUnits.ScheduleInProgress(tmp,purge,false))
                            {
                                // The same end-time adjustment as for filtration: a minute value
                                // of 28 or 58 becomes the half or full hour, and 23:58 shows as
                                // 0:00.
                                int onemore = 0;
                                int onereallymore = 0;
                                if (tmp.EndHour.Minutes == 28 || tmp.EndHour.Minutes == 58)
                                {
                                    onemore = 2;
                                }
                                
                                if (tmp.EndHour.Minutes + onemore == 60)
                                {
                                    onemore= -58;
                                    onereallymore = 1;
                                    if (tmp.EndHour.Hours + onereallymore >= 24)
                                    {
                                        onereallymore -= 24;
                                    }
                                }
                                m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate() + @" " + @"will stop at".Translate() + " : " + UnitConverter.ShowTime(tmp.EndHour.Hours+onereallymore, tmp.EndHour.Minutes + onemore, Interface.InTouchCurrentlyIn24Hr(CurrentControler.CommonID)), sch.IconPath, AccessoryIconType.none, null, MessageKind.Economy);
                            }
                            else
                            {
                                m = new Message("Water Care".Translate() + @" : " + sch.Title.Translate(), title.Translate() + @" " + @"will start at".Translate() + @" : " + UnitConverter.ShowTime(tmp.StartHour.Hours, tmp.StartHour.Minutes, Interface.InTouchCurrentlyIn24Hr(CurrentControler.CommonID)) + @" " + "(" + (day.ToString()).Translate() + ")", sch.IconPath, AccessoryIconType.none, null, MessageKind.Economy);
                            }

                            // The same replace-only-if-different rule as for Filtration, applied
                            // to Economy entries.
                            CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Watercare);
                            m.Kind = MessageKind.Economy;
                            if (MessageThere(m) == false)
                            {
                                CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Economy);
                                CurrentlyShown.Add(m);
                            }
                        }
                        else
                        {
                            CurrentlyShown.RemoveAll(obj => obj == null || obj.Kind == MessageKind.Economy);
                        }
                    }
                    else
                    {
                        // Reached when access is not "REMOTE" and ForceRemote is clear; old
                        // schedule entries are removed before the prompt is considered.
                        if (CurrentControler != null && CurrentControler.Compatible == 2 && CurrentControler.Scheduling != null)
                        {
                            CurrentlyShown.RemoveAll(
                                obj => obj == null || obj.Kind == MessageKind.Filtration || obj.Kind == MessageKind.Economy);
                            Message.Delegater del = delegate
                            {
                                if (RequestPageEvent != null)
                                {
                                    RequestPageEvent("SCHEDULESLIST", "");
                                }
                            };
                            // The "No water care selected" prompt is added only when filter access
                            // is "INTERNAL"; its callback opens the schedule list page.
                            if (CurrentControler.PackControler != null &&  CurrentControler.PackControler.XML.AttributesList["FILTERACCESS"].GetEnumValueFromArray(
                                CurrentControler.PackControler.CurrentStatusArray) == "INTERNAL" &&
                                CurrentControler.Scheduling.ForceRemote == false)
                            {
                                Message m = new Message("No water care selected".Translate(),
                                                        "Tap here to select your water care".Translate(), "icons/icn_keypad.png",AccessoryIconType.details,del, MessageKind.Filtration);
                                if (MessageThere(m) == false)
                                {
                                    CurrentlyShown.Add(m);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Compares with Message.Equals, so two entries match when their title, subtitle and kind
        /// are equal; image and callback are ignored, and null entries are skipped.
        /// </summary>
        private bool MessageThere(Message obj)
        {
            if (CurrentlyShown.Exists(m => m != null && m.Equals(obj)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds the first entry with the given title, whatever its kind, and updates its subtitle.
        /// It returns true when the entry was already there, so the caller does not add it again.
        /// </summary>
        private bool MessageThereOnlyByTitle(string Title, string SubTitle)
        {
            Message shown = CurrentlyShown.Find(m => m.Title == Title);
            if (shown != null)
            {
                // Changing the subtitle in place keeps the existing callback and position in the
                // list.
                shown.SubTitle = SubTitle;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes every entry of the given kind and, at the same time, any null entries.
        /// </summary>
        private void ClearType(MessageKind type)
        {
            CurrentlyShown.RemoveAll(m => m == null || m.Kind == type);
        }

        /// <summary>
        /// Asks the host to open the schedule list page, the same request made by the "No water
        /// care selected" callback.
        /// </summary>
        private void RequestSchedulesList()
        {

            if (RequestPageEvent != null)
            {
                RequestPageEvent("SCHEDULESLIST", "");
            }
        }
    }

    /// <summary>
    /// A single display entry: text, image path, accessory icon, an optional callback, and a kind
    /// that the builders use to find and replace entries of the same group.
    /// </summary>
    public class Message
    {
        public delegate void Delegater();
        public string Title = "";
        public string SubTitle = "";
        public string Image;
        public AccessoryIconType Accessory;
        public Delegater Action;
        public MessageKind Kind;

        /// <summary>
        /// Two messages are equal when their title, subtitle and kind match. A null argument or an
        /// object that is not a Message makes the cast or the field access throw, and the catch
        /// turns this into false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            try
            {
                // A direct cast fails with an exception for an object that is not a Message; the
                // catch below handles this case.
                Message cmp = (Message)obj;
                return (cmp.Title == this.Title && cmp.SubTitle == this.SubTitle && cmp.Kind == this.Kind);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the arguments as given; action may be null, as it is for entries that only
        /// inform, such as smart winter and water care.
        /// </summary>
        public Message(string title, string subtitle, string image,AccessoryIconType accessory, Delegater action, MessageKind kind)
	    {
            SubTitle = subtitle;
            Title = title;
            Accessory = accessory;
            Image = image;
            Action = action;
            Kind = kind;
	    }
    }
}
