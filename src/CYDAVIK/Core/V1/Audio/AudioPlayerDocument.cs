/*
 * Provides the MonoMVC document type for the audio player; its factory returns a new, empty
 * instance.
 */
namespace CYDAVIK.Core.V1.Audio
{
	public class AudioPlayerDocument : CYDAVIK.Core.V1.Frameworks.MonoMVC.Document
	{
		public AudioPlayerDocument()
		{
		}

		public static AudioPlayerDocument CreateWithoutSerialization()
		{
			var doc = new AudioPlayerDocument ();

			return doc;
		}
	}
}
