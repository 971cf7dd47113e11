/*
 * Maps a UI key to an event name: the shopping plaza landing page gets a season, the shell UI gets
 * a national holiday, and every other key gets "NoEvent". Date and country come from
 * UserDataManager when its instance exists; otherwise the device clock is used with no country and
 * the northern hemisphere. One lazily created instance is shared.
 */
using CYDAVIK.DalneTia.UserData;
using UnityEngine;
using CYDAVIK.Bundles.V2;
using Newtonsoft.Json;
using System;
using System.Globalization;
using CYDAVIK.Error.V1;
using CYDAVIK.WebServices.V1;


namespace CYDAVIK.Assets.V2 {
	public class AssetEventSelector  {

        static AssetEventSelector m_instance;

        string defaultEvent = "NoEvent";

        private AssetEventSelector ()
        {

        }

        public static AssetEventSelector instance
        {
            get
            {
                if ( m_instance == null )
                {
                    m_instance = new AssetEventSelector();    
                }
                return m_instance;
            }
        }


        public string DetectEvent(string keyName)
        {
            // Keys are matched exactly, so any other spelling or casing falls to the default.
            if (keyName == "Pages/ShoppingPlazaLandingUI")
            {
                return DetectCurrentSeasonForEvent();

            }
            else
            if (keyName == "ShellUI")
            {
                return DetectCurrentNationalHoliday();
            }
            else
            {
                return defaultEvent;
            }
        }

        public string DetectCurrentSeasonForEvent ()
        {
            var now = (UserDataManager.instance == null) ? DateTime.Now : UserDataManager.instance.GetDate ();
            var southern = UserDataManager.instance != null && UserDataManager.instance.isUserCountrySouthernHemisphere;

            // Months map to meteorological seasons, mirrored for the southern hemisphere, and both
            // summers give the default: July returns "Winter" in the south and "NoEvent" in the
            // north.
            if (now.Month == 12 || now.Month <= 2)
            {
                return (southern) ? defaultEvent : "Winter";
            }

            if (now.Month >= 3 && now.Month <= 5)
            {
                return (southern) ? "Autumn" : "Spring";
            }

            if (now.Month >= 6 && now.Month <= 8)
            {
                return (southern) ? "Winter" : defaultEvent;
            }

            if (now.Month >= 9 && now.Month <= 11)
            {
                return (southern) ? "Spring" : "Autumn";
            }

            // error
            Debug.LogError("If you see this erorr your season detetction is incorrect  so return NoEvent");
            return defaultEvent;
        }

        public string DetectCurrentNationalHoliday()
        {
        	var now = (UserDataManager.instance == null) ? DateTime.Now : UserDataManager.instance.GetDate ();
            var country = (UserDataManager.instance == null) ? null : UserDataManager.instance.country;
            var lunar = new ChineseLunisolarCalendar ();

            // Checks run in order and the first match wins; a null country counts as not "CN", so
            // without user data January 1 and 2 give "NewYear".
            if (country != "CN" &&  now.Month == 1)
            {
                if (now.Day == 1 || now.Day == 2)
                {
                    return "NewYear";
                }
            }

            // For China the lunisolar calendar's first day of its first month is used, so the
            // matching Gregorian date moves from year to year.
            if (country == "CN" && lunar.GetMonth (now) == 1 && lunar.GetDayOfMonth (now) == 1)
            {
                return "ChineseNewYear";
            }

            // US holidays are fixed Gregorian dates; any other day or country ends with "NoEvent".
            if (country == "US")
            {
                if (now.Month == 5 && now.Day == 5)
                {
                    return "CincoDeMayo";
                }

                if (now.Month == 7 && now.Day == 4)
                {
                    return "4thOfJuly";
                }
            }

            return "NoEvent";
        }
  
      
    }
}
