/*
 * Exposes a spa pack's heater state and temperature settings by reading named attributes from the
 * parent's current status array and writing changes back through the parent. Temperatures are
 * stored in a "G" unit and converted to or from TempUnits on every access, so each reading depends
 * on the units value.
 */
using System;

using InTouchControler;

namespace InTouchControler.SpaPack_Controler
{
    public class Heater
    {
        SpaPack parent;
        string tempunits = "";
        /// <summary>
        /// Time of the last local units change; MinValue makes the getter read the status array
        /// until the first set.
        /// </summary>
        DateTime tempunitmodif = DateTime.MinValue;
        public string TempUnits { get {
                // For 1.5 seconds after a set, the locally written value is returned, so a read
                // right after a set gives the new units even if the status array has not changed
                // yet.
                if ((DateTime.UtcNow - tempunitmodif).TotalSeconds < 1.5)
                    return tempunits;
                return parent.XML.AttributesList["TEMPUNITS"].GetEnumValueFromArray(parent.CurrentStatusArray);
                                    }
            set
            {
                tempunitmodif = DateTime.UtcNow;
                tempunits = value;
                parent.SetArrayValue(parent.XML.AttributesList["TEMPUNITS"], value, true);
            }
        }
        public double DisplayedTemp { get {
                // A set TEMPNOTVALID flag yields -1 instead of a converted reading.
                if (parent.XML.AttributesList["TEMPNOTVALID"].GetBoolFromArray(parent.CurrentStatusArray))
                    return -1;
                return Translators.UnitConverter.Converter(Convert.ToDouble(parent.XML.AttributesList["DISPLAYEDTEMPG"].GetIntFromArray(parent.CurrentStatusArray)), "G", TempUnits);
            } }
        public double SetPoint { get {
                return Translators.UnitConverter.Converter(Convert.ToDouble(parent.XML.AttributesList["SETPOINTG"].GetIntFromArray(parent.CurrentStatusArray)), "G", TempUnits);
            }
            set {
                // Convert.ToInt32 rounds the converted G value to the nearest integer, with halves
                // going to the even one, before it is written.
                parent.SetArrayValue(parent.XML.AttributesList["SETPOINTG"], Convert.ToInt32(Translators.UnitConverter.Converter(value, TempUnits, "G")), true);
            }
        }

        public double MaxSetPoint { get {
                // ContainsKey guards attribute lists without this entry; when enabled, a fixed cap
                // applies, 107 for F and for any unit other than C.
                if (parent.XML.AttributesList.ContainsKey("OVERSETPOINTENABLE") && parent.XML.AttributesList["OVERSETPOINTENABLE"].GetBoolFromArray(parent.CurrentStatusArray)){
                    if (TempUnits == "F")
                        return 107;
                    else if (TempUnits == "C")
                        return 41.5;
                    return 107;
                }
                if (parent.XML.AttributesList.ContainsKey("MAXSETPOINTG"))
                    return Translators.UnitConverter.Converter(Convert.ToDouble(parent.XML.AttributesList["MAXSETPOINTG"].GetIntFromArray(parent.CurrentStatusArray)), "G", TempUnits);
                // Fallback limits when MAXSETPOINTG is absent; unrecognized units get the
                // Fahrenheit value.
                if (TempUnits == "F")
                        return 104;
                    else if (TempUnits == "C")
                        return 40;
                    return 104;
                                    }
            }
        public double MinSetPoint { get {
                if (parent.XML.AttributesList.ContainsKey("MINSETPOINTG"))
                    return Translators.UnitConverter.Converter(Convert.ToDouble(parent.XML.AttributesList["MINSETPOINTG"].GetIntFromArray(parent.CurrentStatusArray)), "G", TempUnits);
                // Without MINSETPOINTG, a G value of 270 is converted to the current units.
                return Translators.UnitConverter.Converter(270, "G", TempUnits);
            }
        }
        public bool CurrentlyHeating { get { return parent.XML.AttributesList["HEATING"].GetBoolFromArray(parent.CurrentStatusArray); } }
        public bool EconomyIsActive { get { return parent.XML.AttributesList["ECONACTIVE"].GetBoolFromArray(parent.CurrentStatusArray); } }
        /// <summary>
        /// The parent is kept for every read and write; a null parent fails on the first property
        /// access.
        /// </summary>
        public Heater(SpaPack Parent) { parent = Parent; }
    }
}
