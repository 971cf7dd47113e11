/*
 * What the webview is showing: nothing, a video the page plays, a page scene, or a page popup.
 */
namespace CYDAVIK.DalneTia.Webview
{
	public enum WebviewStatus
	{
		Hidden,
		WebviewVideo,
		WebviewSceneVisible,
		WebviewPopupVisible
	}
}
