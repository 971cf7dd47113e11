/*
 * Maps each WindowStyle to a prefab name through a lookup table that is built lazily. ToPrefabName
 * builds the table on first use and then looks the style up; a style without an entry is reported
 * through ErrorHandler and gets the default name.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Error.V1;

public static class WindowStyleExtensions
{
    public static Dictionary<WindowStyle, string> windowsStylePrefabBundleNameMap = null;

    public static void Init()
    {
        // Each call creates a fresh dictionary, so calling Init again rebuilds the table instead
        // of throwing on duplicate keys.
        windowsStylePrefabBundleNameMap = new Dictionary<WindowStyle, string>();
        windowsStylePrefabBundleNameMap.Add(WindowStyle.DEFAULT, "defaultStyle");
        windowsStylePrefabBundleNameMap.Add(WindowStyle.DARK_BLUE_YES_NO, "darkBuleYesNoNoImages");
        windowsStylePrefabBundleNameMap.Add(WindowStyle.LIGHT_BLUE_OK, "lightBlueOkNoImages");
        windowsStylePrefabBundleNameMap.Add(WindowStyle.DEFAULT_WHITE_OK, "defaultStyleWhiteOk");
        windowsStylePrefabBundleNameMap.Add(WindowStyle.LIGHT_BLUE_YES_NO, "lightBlueYesNo");
        windowsStylePrefabBundleNameMap.Add(WindowStyle.WITH_MOUSE_OK, "withMouseOk");
    }

    public static string ToPrefabName(this WindowStyle windowStyle)
    {
        if (windowsStylePrefabBundleNameMap == null)
        {
            WindowStyleExtensions.Init();
        }

        string prefab = null;

        if (windowsStylePrefabBundleNameMap.TryGetValue(windowStyle, out prefab))
        {
            return prefab;
        }
        else
        {
			// A style outside the six entries is reported and then given the same name that
			// WindowStyle.DEFAULT maps to.
			ErrorHandler.TrackError(ErrorCategory.CAN_NOT_RECOGNIZE_RES, "CannotFindWindowsStyleByEnumWindowStyle", windowStyle.ToString(), "so_use_defaultStyle", "stack");
            return "defaultStyle";
        }
    }
}
