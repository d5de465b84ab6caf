/*
 * Builds one named spa-pack output device by matching its name against the parent's output
 * attributes, decoded from the current status array, and then exposes its live status, its
 * construction value and a writable user demand. The constructor collects the leftover text of
 * every matching output as pipe-separated speed states after "OFF", then adjusts them per device
 * and expands the letters. The properties read through the parent on every call, so they reflect
 * whatever its arrays hold at that moment.
 */
using System;

namespace InTouchControler.SpaPack_Controler
{
    public class Device
    {
        /// <summary>
        /// Supplies the attribute definitions, both status arrays and SetArrayValue; every member
        /// of this class reads or writes through it.
        /// </summary>
        public SpaPack Parent;
        /// <summary>
        /// Stays empty unless some output attribute's decoded value contains the name passed to the
        /// constructor.
        /// </summary>
        public string Name = "";
        /// <summary>
        /// Begins as "OFF", and each matching output adds one "|" segment.
        /// </summary>
        public string StateValue = "OFF";

        public Device(string name, SpaPack parent)
        {
            this.Parent = parent;
            // Checks output numbers 1 to 14; a variant key that is absent leaves its string empty,
            // which cannot contain a non-empty name.
            for (int i = 1; i < 15; i++)
            {
                string sOut = "";
                string sOutA = "";
                string sOutB = "";
                string sOut1 = "";
                string sOutIO = "";

                if (parent.XML.AttributesList.ContainsKey("SOUT" + i.ToString()))
                {
                    sOut = parent.XML.AttributesList["SOUT" + i.ToString()].GetEnumValueFromArray(parent.CurrentStatusArray);
                }
                if (parent.XML.AttributesList.ContainsKey("OUT" + i.ToString()))
                {
                    sOut1 = parent.XML.AttributesList["OUT" + i.ToString()].GetEnumValueFromArray(parent.CurrentStatusArray);
                }
                if (parent.XML.AttributesList.ContainsKey("OUT" + i.ToString() + "A"))
                {
                    sOutA = parent.XML.AttributesList["OUT" + i.ToString() + "A"].GetEnumValueFromArray(parent.CurrentStatusArray);
                }
                if (parent.XML.AttributesList.ContainsKey("OUT" + i.ToString() + "B"))
                {
                    sOutB = parent.XML.AttributesList["OUT" + i.ToString() + "B"].GetEnumValueFromArray(parent.CurrentStatusArray);
                }
                if (parent.XML.AttributesList.ContainsKey("OUTIO" + i.ToString()))
                {
                    sOutIO = parent.XML.AttributesList["OUTIO" + i.ToString()].GetEnumValueFromArray(parent.CurrentStatusArray);
                }

                // Removing the name leaves that output's speed letter, for example "P1H" with name
                // "P1" leaves "H"; several matching attributes append several segments in this
                // order.
                if (sOut1.ToUpper().IndexOf(name) > -1)
                {
                    this.Name = name;
                    sOut1 = sOut1.Replace(name, "");
                    if (sOut1.Length > 0) { StateValue += "|" + sOut1; }
                }
                if (sOutA.ToUpper().IndexOf(name) > -1)
                {
                    this.Name = name;
                    sOutA = sOutA.Replace(name, "");
                    if (sOutA.Length > 0) { StateValue += "|" + sOutA; }
                }
                if (sOutB.ToUpper().IndexOf(name) > -1)
                {
                    this.Name = name;
                    sOutB = sOutB.Replace(name, "");
                    if (sOutB.Length > 0) { StateValue += "|" + sOutB; }
                }
                if (sOut.ToUpper().IndexOf(name) > -1)
                {
                    this.Name = name;
                    sOut = sOut.Replace(name, "");
                    if (sOut.Length > 0) { StateValue += "|" + sOut; }
                }
                if (sOutIO.ToUpper().IndexOf(name) > -1)
                {
                    this.Name = name;
                    sOutIO = sOutIO.Replace(name, "");
                    if (sOutIO.Length > 0) { StateValue += "|" + sOutIO; }
                }
            }
            // OUTLI has no number, so it is checked once after the loop in the same way.
            string OutLIState = "";
            if (parent.XML.AttributesList.ContainsKey("OUTLI"))
            {
                OutLIState = parent.XML.AttributesList["OUTLI"].GetEnumValueFromArray(parent.CurrentStatusArray);
            }
            if (OutLIState.ToUpper().IndexOf(name) > -1)
            {
                this.Name = name;
                OutLIState = OutLIState.Replace(name, "");
                if (OutLIState.Length > 0) { StateValue += "|" + OutLIState; }
            }

            // A P5 device with no collected segment still gets a high state, which becomes "|HI"
            // below.
            if (Name == "P5" && StateValue == "OFF") { StateValue += "|H"; }

            // This runs before the letter expansion, so the low-speed segment is still written
            // "|L" here.
            if (Name == "P1" && parent.XML.AttributesList.ContainsKey("PUMP1USERACCESS") && parent.XML.AttributesList["PUMP1USERACCESS"].GetEnumValueFromArray(parent.CurrentStatusArray) == "HighSpeedOnly")
            {
                StateValue = StateValue.Replace("|L", "");
            }

            if (parent.XML.AttributesList.ContainsKey("L120TIMER"))
            {
                string l120timerstate = parent.XML.AttributesList["L120TIMER"].GetEnumValueFromArray(parent.CurrentStatusArray);
                // With a shared L120 timer the name is cleared, so the properties no longer look
                // up L120 keys.
                if (Name == "L120" && l120timerstate == "SHARED")
                {
                    Name = "";
                }
            }

            // H is expanded before L, and "HI" contains no L, so "OFF|H|L" becomes "OFF|HI|LO".
            StateValue = StateValue.Replace("OF|", "OF|")
                .Replace("H", "HI")
                .Replace("L", "LO");
        }
        /// <summary>
        /// Tries the plain name, then "UD" plus the name, then "UD_" plus the name; the first key
        /// present wins, and none present gives "".
        /// </summary>
        public string Status
        {
            get
            {
                if (Parent.XML.AttributesList.ContainsKey(Name))
                {
                    return Parent.XML.AttributesList[Name].GetEnumValueFromArray(Parent.CurrentStatusArray);
                }
                if (Parent.XML.AttributesList.ContainsKey("UD" + Name))
                {
                    return Parent.XML.AttributesList["UD" + Name].GetEnumValueFromArray(Parent.CurrentStatusArray);
                }
                if (Parent.XML.AttributesList.ContainsKey("UD_" + Name))
                {
                    return Parent.XML.AttributesList["UD_" + Name].GetEnumValueFromArray(Parent.CurrentStatusArray);
                }
                return "";
            }
        }
        /// <summary>
        /// Reads the construction array rather than the current status, and uses only the plain
        /// name key.
        /// </summary>
        public string StatusConstruction
        {
            get
            {
                if (Parent.XML.AttributesList.ContainsKey(Name))
                {
                    return Parent.XML.AttributesList[Name].GetEnumValueFromArray(Parent.ConstructionArray);
                }
                return "";
            }
        }
        /// <summary>
        /// The getter prefers the "UD" key over "UD_", while the setter writes to each key that
        /// exists, so both receive the value when both are defined.
        /// </summary>
        public string UserDemand
        {
            get
            {
                if (Parent.XML.AttributesList.ContainsKey("UD" + Name))
                {
                    return Parent.XML.AttributesList["UD" + Name].GetEnumValueFromArray(Parent.CurrentStatusArray);
                }
                if (Parent.XML.AttributesList.ContainsKey("UD_" + Name))
                {
                    return Parent.XML.AttributesList["UD_" + Name].GetEnumValueFromArray(Parent.CurrentStatusArray);
                }
                return "";
            }
            set
            {
                if (Parent.XML.AttributesList.ContainsKey("UD" + Name))
                {
                    // The value goes to the parent's SetArrayValue with false as its third
                    // argument; when neither key exists, nothing is written.
                    Parent.SetArrayValue(Parent.XML.AttributesList["UD" + Name], value, false);
                }
                if (Parent.XML.AttributesList.ContainsKey("UD_" + Name))
                {
                    Parent.SetArrayValue(Parent.XML.AttributesList["UD_" + Name], value, false);
                }
            }
        }
    }
}
