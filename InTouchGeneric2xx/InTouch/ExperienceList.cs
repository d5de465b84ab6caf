/*
 * Loads the experience presets stored for one ID, falls back to six built-in presets, and saves
 * edits to the same file. The constructor reads and parses the file through FileSettings and
 * ExperienceObj, keeps or replaces the list, then sorts it by title. ReplaceValue changes one
 * entry's commands and rewrites the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InTouch
{
	public class ExperienceList {

		/// <summary>
		/// Command strings for the six built-in presets, used only when the stored list is rejected
		/// below; P_1 goes with Beach Party and P_6 with Kids.
		/// </summary>
		const string P_1 = "P1:HI,P2:HI,P3:HI,P4:HI,P5:HI,BL:ON,LI:HI,L120:HI,WATERFALL:ON,INMIX:1*COLOR*255&255&255*Slow*1|2*COLOR*255&255&255*Slow*1|3*COLOR*255&255&255*Slow*1|4*COLOR*255&255&255*Slow*1";
		const string P_2 = "QS:SOAK,LI:HI,INMIX:1*COLOR*80&80&FF*RGB*1|2*COLOR*80&80&FF*RGB*1|3*COLOR*80&80&FF*RGB*1|4*COLOR*80&80&FF*RGB*1";
		const string P_3 = "P1:HI,P2:OF,P3:OF,P4:OF,P5:OF,BL:ON,LI:HI,L120:HI,WATERFALL:OF,INMIX:1*COLOR*255&255&255*VerySlow*1*1|2*COLOR*255&255&255*VerySlow*1*1|3*COLOR*255&255&255*VerySlow*1*1|4*COLOR*255&255&255*VerySlow*1*1";
		const string P_4 = "P1:HI,P2:LO,P3:HI,P4:LO,P5:LO,BL:ON,LI:HI,L120:HI,WATERFALL:ON,INMIX:1*COLOR*255&0&104*RGB*1|2*COLOR*255&0&104*RGB*1|3*COLOR*255&0&104*RGB*1|4*COLOR*255&0&104*RGB*1";
		const string P_5 = "P1:HI,P2:HI,P3:HI,P4:HI,P5:HI,BL:ON,LI:HI,L120:HI,WATERFALL:OF,INMIX:1*COLOR*0&0&255*RGB*1|2*COLOR*0&0&255*RGB*1|3*COLOR*0&0&255*RGB*1|4*COLOR*0&0&255*RGB*1";
		const string P_6 = "P1:HI,P2:OF,P3:OF,P4:OF,P5:OF,BL:ON,LI:HI,L120:HI,WATERFALL:ON,INMIX:1*COLOR*255&255&255*Slow*1|2*COLOR*255&255&255*Slow*1|3*COLOR*255&255&255*Slow*1|4*COLOR*255&255&255*Slow*1";

		public List<ExperienceObj> ValueList = new List<ExperienceObj>();

		/// <summary>
		/// ID given to the constructor, kept so ReplaceValue can rebuild the same file name.
		/// </summary>
		string CommonID = "";
		
		public ExperienceList(string CurrentID) {
			CommonID = CurrentID;
			// The file name is the ID with ':', '.' and ',' turned into '_', e.g. "a:b.c" gives
			// "a_b_c.xml"; a missing file yields "" and so an empty list.
			string Values = FileSettings.FileToString(CurrentID.Replace(":","_").Replace(".","_").Replace(",","_") + ".xml");
			ValueList = ExperienceObj.ListFromXML(Values);
			// A stored list is kept only if it has more than four entries and the third entry's
			// commands contain INMIX after their first character; an empty or short list fails
			// here.
			if(ValueList.Count>4 && ValueList[2].commands.IndexOf("INMIX") > 0) {
				// Matching titles get fixed image paths and subtitles, overwriting what the file
				// held; other titles keep their stored values.
				ValueList.ForEach(t => {
					if(t.Title == "Kids") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbKids.png";
						t.SubTitle = "Bubbles and laughter";
					}
					if(t.Title == "Him") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbHim.png";
						t.SubTitle = "His ideal therapy settings";
					}
					if(t.Title == "Beach Party") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbBeachParty.png";
						t.SubTitle = "Strong massage for everybody";
					}
					if(t.Title == "Relaxation") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbRelaxation.png";
						t.SubTitle = "Soak in soothing warm water";
					}
					if(t.Title == "Gentle Movement") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbGentleMouvement.png";
						t.SubTitle = "The sound and feel of moving water";
					}
					if(t.Title == "Her") {
						t.ImageName = "imgs/Experiences/thmb/moodThmbHer.png";
						t.SubTitle = "Relaxation to suit her mood";
					}
				});
			}
			else {
				ValueList.Clear();
				ValueList.Add(new ExperienceObj("Beach Party","Strong massage for everybody" , 30, "imgs/Experiences/thmb/moodThmbBeachParty.png", P_1) );
				ValueList.Add(new ExperienceObj("Relaxation","Soak in soothing warm water" , 30, "imgs/Experiences/thmb/moodThmbRelaxation.png", P_2) );
				ValueList.Add(new ExperienceObj("Gentle Movement","The sound and feel of moving water" , 30, "imgs/Experiences/thmb/moodThmbGentleMouvement.png", P_3) );
				ValueList.Add(new ExperienceObj("Her","Relaxation to suit her mood" , 30, "imgs/Experiences/thmb/moodThmbHer.png", P_4) );
				ValueList.Add(new ExperienceObj("Him","His ideal therapy settings" , 30, "imgs/Experiences/thmb/moodThmbHim.png", P_5) );
				ValueList.Add(new ExperienceObj("Kids","Bubbles and laughter" , 30, "imgs/Experiences/thmb/moodThmbKids.png", P_6) );
				Values = ExperienceObj.ToXML (ValueList);
				FileSettings.StringToFile(CurrentID.Replace(":","_").Replace(".","_").Replace(",","_") + ".xml",Values);
			}
			// Sorting comes after the save, so a newly written default file keeps insertion order
			// while ValueList is by title; a later ReplaceValue saves it sorted.
			ValueList = ValueList.OrderBy(x => x.Title).ToList();
		}

		public void ReplaceValue(string Title, string Commands) {
			// A title not in the list leaves Item null, and the next line then throws
			// NullReferenceException.
			ExperienceObj Item = ValueList.Find (r => r.Title == Title);
			Item.commands = Commands;
			string Values = ExperienceObj.ToXML(ValueList);
			FileSettings.StringToFile (CommonID.Replace(":","_").Replace(".","_").Replace(",","_") + ".xml",Values);
		}

		/// <summary>
		/// Returns null when no entry has exactly this title.
		/// </summary>
		public ExperienceObj GetValue(string Title) {
			return (ValueList.Find (r => r.Title == Title));
		}
	}		
}
