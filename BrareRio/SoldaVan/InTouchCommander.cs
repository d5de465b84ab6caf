/*
 * Static helpers that read and change spa device states through the controller held by the passed
 * InTouch. Getters return a device's Status, or an attribute decoded from CurrentStatusArray, and
 * give "" when the device or attribute is missing. Setters and toggles write UserDemand on the
 * device found by a composed name such as "P1", "BL2", "WATERFALL" or a light name. Toggles step
 * through single-letter state codes and expand the chosen one into a word (OFF, LO, HI, MED, ON).
 * Most toggles then call intouch.SetExperience("").
 */
using System;
using SoldaVan;

namespace SoldaVan
{
    public class InTouchCommander
    {
        /// <summary>
        /// Pump 1 looks up attribute "P1" and decodes its enum value from the current status array.
        /// </summary>
        static public string GetPumpState(InTouch intouch, int pumpindex)
        {
            if(intouch == null || intouch.PackControler == null)
                return "";

            if (!intouch.PackControler.XML.AttributesList.ContainsKey("P" + pumpindex.ToString()))
                return "";

            return intouch.PackControler.XML.AttributesList["P" + pumpindex.ToString()].GetEnumValueFromArray(intouch.PackControler.CurrentStatusArray);
        }

        /// <summary>
        /// Writes the state directly with no null checks, and unlike the toggles does not call
        /// SetExperience.
        /// </summary>
        static public void SetPumpState(InTouch intouch, int pumpindex, string state)
        {
            intouch.PackControler.GetDevice("P" + pumpindex).UserDemand = state;
        }

        /// <summary>
        /// Starts at the position in "OLH" given by the first letter of the device's Status, then
        /// moves forward until it reaches a state whose word appears in StateValue, so states the
        /// pump doesn't offer are skipped.
        /// </summary>
        static public void TogglePump(InTouch intouch, int pumpnumber)
        {
            string validstates = "OLH";

            if (intouch != null)
            {
                // On a pack without a P2 device, pump 2 requests go to P3.
                if (pumpnumber == 2 && intouch.PackControler.GetDevice("P" + pumpnumber) == null)
                    pumpnumber = 3;

                string status = intouch.PackControler.GetDevice("P" + pumpnumber).StateValue;
                int index = validstates.IndexOf(intouch.PackControler.GetDevice("P" + pumpnumber).Status.Substring(0, 1));

                // The key starts as a string not expected in StateValue, so the loop runs at least
                // once.
                string key = "----------------";

                // HISPEEDONLY drops low speed from the cycle; an index on L moves back to O, so
                // the next step lands on H, and an index of 2 (H) wraps to 0 (O) in "OH".
                if (pumpnumber == 1 && intouch.PackControler.XML.AttributesList.ContainsKey("PUMP1USERACCESS") &&
                    intouch.PackControler.XML.AttributesList["PUMP1USERACCESS"].GetEnumValueFromArray(intouch.PackControler.CurrentStatusArray) == "HISPEEDONLY")
                {
                    if (validstates.Substring(index, 1) == "L")
                        index--;

                    validstates = "OH";
                }

                // Example: Status "OFF" gives index 0; the first pass tries index 1, key "LO", and
                // stops there if StateValue contains "LO".
                while (status.IndexOf(key) == -1)
                {
                    index++;
                    if (index >= validstates.Length)
                        index = 0;

                    key = validstates.Substring(index, 1);
                    if (key == "O")
                        key = "OFF";
                    if (key == "L")
                        key = "LO";
                    if (key == "H")
                        key = "HI";
                }

                intouch.PackControler.GetDevice("P" + pumpnumber).UserDemand = key;

                intouch.SetExperience("");
            }
        }

        static public string GetLightState(InTouch intouch, string LightName)
        {
            InTouchControler.SpaPack_Controler.Device _device = intouch.PackControler.GetDevice(LightName);

            if (_device == null)
            {
                return "";
            }

            return _device.Status;
        }

        static public void SetLightState(InTouch intouch, string LightName, string state)
        {
            InTouchControler.SpaPack_Controler.Device _device = intouch.PackControler.GetDevice(LightName);

            if (_device == null)
            {
                return;
            }

            _device.UserDemand = state;

            intouch.SetExperience("");
        }

        /// <summary>
        /// The light cycle depends on intensity, 4 by default; LIGHTINTS is read after
        /// LIGHTINTENSITY, so it wins when both exist. Intensity 4 or more gives "OHML", 3 gives
        /// "OHL", and below 3 gives "OH".
        /// </summary>
        static public void ToggleLight(InTouch intouch, string LightName)
        {
            int lightintensity = 4;

            if (intouch.PackControler.XML.AttributesList.ContainsKey("LIGHTINTENSITY"))
                lightintensity = intouch.PackControler.XML.AttributesList["LIGHTINTENSITY"].GetIntFromArray(intouch.PackControler.CurrentStatusArray);

            if (intouch.PackControler.XML.AttributesList.ContainsKey("LIGHTINTS"))
                lightintensity = intouch.PackControler.XML.AttributesList["LIGHTINTS"].GetIntFromArray(intouch.PackControler.CurrentStatusArray);

            string item = "OHML";
            if (lightintensity < 4)
                item = item.Replace("M", "");
            if (lightintensity < 3)
                item = item.Replace("L", "");

            int index = 0;
            // L120 only alternates OFF and ON: a UserDemand starting "ON" maps to N, otherwise its
            // first letter is used, so "OFF" gives O, index 0, and the next state is "ON".
            if (LightName == "L120")
            {
                item = "ON";
                string Key = intouch.PackControler.GetDevice(LightName).UserDemand.Substring(0, 2);
                if (Key == "ON")
                    Key = "N";
                Key = Key.Substring(0, 1);

                index = item.IndexOf(Key);
            }
            else
            {
                // An unknown first letter gives IndexOf -1, which the increment below turns into
                // 0, so the cycle restarts at OFF.
                if (intouch.PackControler.GetDevice(LightName) != null)
                    index = item.IndexOf(intouch.PackControler.GetDevice(LightName).UserDemand.Substring(0, 1));
            }

            index += 1;
            if (index >= item.Length)
                index = 0;

            string newstate = item.Substring(index, 1);
            if (newstate == "O") newstate = "OFF";
            if (newstate == "H") newstate = "HI";
            if (newstate == "M") newstate = "MED";
            if (newstate == "L") newstate = "LO";
            if (newstate == "N") newstate = "ON";

            if (intouch.PackControler.GetDevice(LightName) != null)
                intouch.PackControler.GetDevice(LightName).UserDemand = newstate;
            
        }

        /// <summary>
        /// Index 1 or lower names the device "BL"; higher indexes give "BL2", "BL3" and so on.
        /// </summary>
        static public string GetBlowerState(InTouch intouch, int index)
        {
            string blowerName = "BL";
            if (index > 1) blowerName = blowerName + index.ToString();

            InTouchControler.SpaPack_Controler.Device _device = intouch.PackControler.GetDevice(blowerName);

            if (_device == null)
            {
                return "";
            }

            return _device.Status;
        }

        static public void SetBlowerState(InTouch intouch, int index, string state)
        {
            string blowerName = "BL";
            if (index > 1) blowerName = blowerName + index.ToString();

            InTouchControler.SpaPack_Controler.Device _device = intouch.PackControler.GetDevice(blowerName);

            if (_device == null)
            {
                return;
            }

            _device.UserDemand = state;
        }

        /// <summary>
        /// A Status of exactly "OF" counts as off and demands ON; any other status demands OFF.
        /// </summary>
        static public void ToggleBlower(InTouch intouch, int index)
        {
            string blowerName = "BL";
            if (index > 1) blowerName = blowerName + index.ToString();

            if (intouch.PackControler.GetDevice(blowerName).Status == "OF")
                intouch.PackControler.GetDevice(blowerName).UserDemand = "ON";
            else
                intouch.PackControler.GetDevice(blowerName).UserDemand = "OFF";

            intouch.SetExperience("");
        }

        /// <summary>
        /// Same on/off rule as ToggleBlower, for "WATERFALL", "WATERFALL2" and so on.
        /// </summary>
        static public void ToggleWaterfall(InTouch intouch, int index)
        {
            string name = "WATERFALL";
            if (index > 1) name = name + index.ToString();

            if (intouch.PackControler.GetDevice(name).Status == "OF")
                intouch.PackControler.GetDevice(name).UserDemand = "ON";
            else
                intouch.PackControler.GetDevice(name).UserDemand = "OFF";

            intouch.SetExperience("");
        }
    }
}
