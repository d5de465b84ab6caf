/*
 * Holds build-wide settings as static fields: the build flavour strings, the version strings, the
 * server host name, firmware identifiers and feature switches. Version numbers are parsed from
 * whichever dotted version string InternalRelease selects, each time they are read. Firmware
 * numbers are parsed once from CurrentFirmware when the type initializes.
 */
using System;

namespace InTouch_Generic_2.x.x
{
    public class Const
    {
        #region Version Management
        //soft variable
        public static String CompileType = "World";
        /// <summary>
        /// Other code compares this against "d_one" and "lanratra" to pick the image folder prefix,
        /// the branding text and the "D1" text replacement.
        /// </summary>
        public static String VersionType = "lanratra";
        private static String InternalVersion = "5.9.3";
        private static String ExternalVersion = "2.2.9";

        public static String ServerHost = "server.spavendor.example";

        //firmware variable
        public static String CurrentFirmware = "485.14.00";
        public static String CurrentFirmwareFile = "X_FIRMWARE4851400_700.BIN";

        //server test variable 
        public static Boolean InternalRelease = false;
        public static Boolean ForceInternalSpaPackStructFile = false;
        public static bool AllowRemoteSDK = false;
        public static Boolean EnabledMenuStandbyMode = true;
        public static Boolean AllowInMix = true;
        public static Boolean AllowRegistration = false;
        public static Boolean AllowInClear = false;
        public static Boolean ForceRegistration = false;
        public static Boolean AllowScanOn3g = false;
        public static String doneresgistrationdebug = "http://wip.dealerportal.example/wipnotsecure/macro/MobileWarrantyReg.d2w/main";
        public static String doneresgistrationprod = "https://dealerportal.example/notsecure/macro/mobilewarrantyreg.d2w/main";
        
        //automatic declaration
        public static int Firmware_SoftNumber = Convert.ToInt32(CurrentFirmware.Split(new char[] { '.' })[0]);
        public static int Firmware_SoftMajorRev = Convert.ToInt32(CurrentFirmware.Split(new char[] { '.' })[1]);
        public static int Firmware_SoftMinorRev = Convert.ToInt32(CurrentFirmware.Split(new char[] { '.' })[2]);

        public static String Version
        {
            get { return (InternalRelease ? InternalVersion : ExternalVersion); }
        }

        /// <summary>
        /// Each of these three getters splits the selected string again. With InternalRelease
        /// false, "2.2.9" gives 2, 2 and 9.
        /// </summary>
        public static int SoftNumber
        {
            get { return Convert.ToInt32((InternalRelease ? InternalVersion : ExternalVersion).Split(new char[] { '.' })[0]); }
        }

        public static int SoftMajorRev
        {
            get { return Convert.ToInt32((InternalRelease ? InternalVersion : ExternalVersion).Split(new char[] { '.' })[1]); }
        }

        public static int SoftMinorRev
        {
            get { return Convert.ToInt32((InternalRelease ? InternalVersion : ExternalVersion).Split(new char[] { '.' })[2]); }
        }

        #endregion
    }

    public class DebugConst
    {
        public static Boolean SwitchLightForInMix = false;
    }
}
