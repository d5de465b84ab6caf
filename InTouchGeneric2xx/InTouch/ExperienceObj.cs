/*
 * Holds one experience preset and converts lists of them to and from a small tag-based XML form
 * with Xml_Parser.grab_node. ListFromXML takes each EXPOBJ block out of EXPLIST and passes it to
 * FromXML; the two ToXML methods write the reverse.
 */
using System;
using System.Collections.Generic;
using Translators;

namespace InTouch
{
	public class ExperienceObj
	{
		public string Title = "";
		public string SubTitle = "";
		/// <summary>
		/// Duration is not written to XML, and FromXML always passes 30, so a loaded preset always
		/// lasts 30 minutes.
		/// </summary>
		public TimeSpan Duration = new TimeSpan(0,30,0); 
		public string commands = "";
		public string ImageName = "";

		public ExperienceObj (string title, string subtitle, int TimeInMin, string image, string tcommands)
		{
			Title = title;
			SubTitle = subtitle;
			ImageName = image;
			Duration = new TimeSpan (0, TimeInMin, 0);
			commands = tcommands;
		}

		//xml

		public static List<ExperienceObj> ListFromXML(string value) {

			List<ExperienceObj> List = new List<ExperienceObj> ();

			string copy = value;
			string ListVal = Xml_Parser.grab_node ("EXPLIST", ref copy);

			if (ListVal.Length > 0) {

				bool more = true;

				while(more) {

					// The loop stops at the first empty result, so it relies on each call moving
					// ListVal past the block it returned.
					string Val = Xml_Parser.grab_node ("EXPOBJ", ref ListVal);

					if (Val.Length > 0) {
						// The block is wrapped again because FromXML looks for the EXPOBJ tag
						// itself.
						Val = "<EXPOBJ>" + Val + "</EXPOBJ>";
						ExperienceObj Eobj = ExperienceObj.FromXML (Val); 
						if (Eobj != null) {						
							List.Add (Eobj);}
					}else {
						more = false;
					}
				}

			}
			return List;
		}

		public static ExperienceObj FromXML(string values) {
			string copy = values;
			string ObjVal = Xml_Parser.grab_node ("EXPOBJ", ref copy);
			if (ObjVal.Length == 0) {
				return null;
			} else {
				// Replace changes every "jpg" in the path, e.g. "a.jpg" becomes "a.png".
				return new ExperienceObj(Xml_Parser.grab_node ("TITLE", ref ObjVal),
					Xml_Parser.grab_node ("SUBTITLE", ref ObjVal),30,
					Xml_Parser.grab_node ("IMAGE", ref ObjVal).Replace("jpg","png"),
					Xml_Parser.grab_node ("COMMANDS", ref ObjVal) );			
			}
		}

		public static string ToXML(List<ExperienceObj> values) {
			string output = "<EXPLIST>";
			values.ForEach (t => { output += t.ToXML (); });
			output += "</EXPLIST>";
			return output;
		}

		public string ToXML() {
			string output = "";
			output += "<EXPOBJ>";

			output += "<TITLE>" + Title + "</TITLE>";
			output += "<SUBTITLE>" + SubTitle + "</SUBTITLE>";
			output += "<IMAGE>" + ImageName + "</IMAGE>";
			output += "<COMMANDS>" + commands + "</COMMANDS>";

			output += "</EXPOBJ>";

			return output;
		}
	}
}
