/*
 * The popup looks WindowStyleExtensions maps to bundle prefab names.
 */
public enum WindowStyle
{
    DEFAULT,
    DARK_BLUE_YES_NO,
    LIGHT_BLUE_OK,
    DEFAULT_WHITE_OK,
    LIGHT_BLUE_YES_NO,
    WITH_MOUSE_OK
}
