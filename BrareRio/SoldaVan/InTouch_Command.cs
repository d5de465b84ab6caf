/*
 * Data holders for the InTouch link. InTouch_Command is a queued command record that compares
 * equal by cmd and param alone. NetworkVisible is a seen Wi-Fi network whose shown name falls back
 * to hex when it holds unusual bytes. MemDriveObj serializes the registration byte, the time zone
 * and the maintenance dates and delays into one string, in one of two layouts chosen by firmware
 * revision. MaintenanceSaving holds those dates and delays and never reports rinse earlier than
 * clean.
 */
using System;

namespace SoldaVan
{
    public class InTouch_Command
    {
        public string cmd = "";
        public byte msgID;
        public string param = "";
        public string ExpectedReply = "";
        public bool FromUser = false;
        /// <summary>
        /// Null and -1 are the values left when the constructor does not set them.
        /// </summary>
        public InTouchControler.ArrayInfos Reference = null;
        public int RefValue = -1;
        public int retry = 0;

        public InTouch_Command(string CMD,byte MSGID,string PARAM,string EXPECTEDREPLY)
        {
            this.cmd = CMD;
            this.msgID = MSGID;
            this.param = PARAM;
            this.ExpectedReply = EXPECTEDREPLY;
        }

        /// <summary>
        /// Equality ignores msgID, ExpectedReply, FromUser and retry, so two commands with the same
        /// cmd and param match even with different message IDs.
        /// </summary>
        public override bool Equals(object obj)
        {
            InTouch_Command other = (InTouch_Command)obj;
            return (this.cmd == other.cmd && this.param == other.param);
        }
    }

    public class NetworkVisible
    {
        public string SSID = "";
        /// <summary>
        /// If any byte from Translators.BytesToString.ASC(SSID) is below 32 or above 165, the whole
        /// SSID is shown as hex; otherwise it is returned unchanged. For example, an SSID
        /// containing a character 0x07 is shown in hex.
        /// </summary>
        public string ShownSSID
        {
            get
            {
                byte[] tabssid = Translators.BytesToString.ASC(SSID);
                bool isHex = false;
                for (int i = 0; i <= tabssid.GetUpperBound(0); i++)
                {
                    if (tabssid[i] < 32 || tabssid[i] > 165)
                    {
                        isHex = true;
                        break;
                    }
                }
                if (isHex)
                {
                    return Translators.BytesToString.HexStr(tabssid);
                }
                else
                {
                    return SSID;
                }
            }
        }
        public string WEPKEY = "";
        public string WAPKEY = "";
        public string WAP2KEY = "";
        /// <summary>
        /// Set in UTC when the entry is created.
        /// </summary>
        public DateTime lastseen = DateTime.UtcNow;
        public int strength;
    }

    public class MemDriveObj
    {
        public int TimeZoneIndex = 71;
        public string InTouchName = "";
        public int FirmwareID = -1;
        public int MajorRev = -1;
        public int MinorRev = -1;
        /// <summary>
        /// SendSettings_SFIRM only uses slots 6 to 9, in the newer layout. It fills any empty slot
        /// there with six NUL characters and keeps that value.
        /// </summary>
        public string[] memcopy = new string[10];
        public byte Registered = (byte)'w';

        public MaintenanceSaving MaintenanceInfos = new MaintenanceSaving();

        /// <summary>
        /// Replaces the default time zone index of 71.
        /// </summary>
        public MemDriveObj(int Timezone)
        {
            TimeZoneIndex = Timezone;
        }

        public string SendSettings_SFIRM(bool settimezone)
        {
            string settings = "";

            // The revision test runs in order: FirmwareID above 485, or 485 with MajorRev above
            // 10, or 485.10 with MinorRev above 1. So 485/10/2 takes the newer layout and 485/10/1
            // the older one.
            if (FirmwareID > 485 || (FirmwareID == 485 && MajorRev > 10) || (FirmwareID == 485 && MajorRev == 10 && MinorRev > 1))
            {
                // Newer layout: the 0xbe byte, the Registered byte, TimeZoneIndex through
                // Integer2String with width 2, four spaces, then ten slots.
                settings += Translators.BytesToString.CHR(0xbe);
                settings += Translators.BytesToString.CHR(Registered);
                settings += Translators.BytesToString.Integer2String(TimeZoneIndex, 2, false);
                settings += "    ";

                for (int i = 0; i < 10; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // Each maintenance slot is its tag (1 to 6), year minus 2000 clamped
                            // at 0, month, day, then the delay through Integer2String. An unset
                            // DateTime.MinValue goes out as 0, 1, 1, and a year past 2255 makes
                            // Convert.ToByte throw OverflowException.
                            settings += Translators.BytesToString.CHR(01);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.rinse.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.rinse.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.rinse.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.rinsedelay, 2, true);
                            break;
                        case 1:
                            settings += Translators.BytesToString.CHR(02);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.clean.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.clean.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.clean.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.cleandelay, 2, true);
                            break;
                        case 2:
                            settings += Translators.BytesToString.CHR(03);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.change.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.change.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.change.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.changedelay, 2, true);
                            break;
                        case 3:
                            settings += Translators.BytesToString.CHR(04);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.check.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.check.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.check.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.checkdelay, 2, true);
                            break;
                        case 4:
                            settings += Translators.BytesToString.CHR(05);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.ozone.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.ozone.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.ozone.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.ozonedelay, 2, true);
                            break;
                        case 5:
                            settings += Translators.BytesToString.CHR(06);
                            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.vision.Year - 2000, 0)));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.vision.Month));
                            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.vision.Day));
                            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.visiondelay, 2, true);
                            break;
                        default:
                            // Slots 6 to 9 pass the stored memcopy strings through unchanged.
                            if (memcopy[i] == null || memcopy[i].Length == 0)
                            {
                                memcopy[i] = new string((char)0x00, 6);
                            }
                            settings += memcopy[i];
                            break;
                    }
                }

                return settings;
            }

            // Older layout: only rinse, clean, change and check, each as year, month and day
            // bytes, then their four delays, then one time zone byte. Ozone and vision are left
            // out.
            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.rinse.Year - 2000, 0)));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.rinse.Month));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.rinse.Day));

            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.clean.Year - 2000, 0)));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.clean.Month));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.clean.Day));

            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.change.Year - 2000, 0)));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.change.Month));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.change.Day));

            settings += Translators.BytesToString.CHR(Convert.ToByte(Math.Max(MaintenanceInfos.check.Year - 2000, 0)));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.check.Month));
            settings += Translators.BytesToString.CHR(Convert.ToByte(MaintenanceInfos.check.Day));

            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.rinsedelay, 2, true);
            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.cleandelay, 2, true);
            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.changedelay, 2, true);
            settings += Translators.BytesToString.Integer2String(MaintenanceInfos.checkdelay, 2, true);

            // Values of 256 or more lose 10000 up to twice so they can fit a byte, and the change
            // stays in the field. For example, 20071 becomes 71, while 300 is unchanged and makes
            // Convert.ToByte throw.
            if (TimeZoneIndex >= 256)
            {
                if (TimeZoneIndex >= 10000) TimeZoneIndex -= 10000;
                if (TimeZoneIndex >= 10000) TimeZoneIndex -= 10000;
            }
            settings += Translators.BytesToString.CHR(Convert.ToByte(TimeZoneIndex));

            return settings;
        }
    }

    public class MaintenanceSaving
    {
        /// <summary>
        /// Reads back clean when the stored rinse date is earlier. For example, rinse on Jan 1 and
        /// clean on Feb 1 reads as Feb 1.
        /// </summary>
        public DateTime rinse 
        {
            get
            {
                if (m_rinse < clean)
                    return clean;
                else
                    return m_rinse; 
            }
            set
            {
                m_rinse = value;
            }
        }

        private DateTime m_rinse = DateTime.MinValue;

        /// <summary>
        /// DateTime.MinValue marks a date that was never set; it serializes with a year byte of 0.
        /// </summary>
        public DateTime clean = DateTime.MinValue;
        public DateTime change = DateTime.MinValue;
        public DateTime check = DateTime.MinValue;
        public DateTime ozone = DateTime.MinValue;
        public DateTime vision = DateTime.MinValue;
        /// <summary>
        /// Default delays used in both layouts. Ozone and vision delays go out only in the newer
        /// one.
        /// </summary>
        public int rinsedelay = 30;
        public int cleandelay = 60;
        public int changedelay = 120;
        public int checkdelay = 750;
        public int ozonedelay = 750;
        public int visiondelay = 750;
    }
}
