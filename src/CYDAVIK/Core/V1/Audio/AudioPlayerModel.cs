/*
 * Provides the audio player's MonoMVC model; Test_Create sets a fresh AudioPlayerDocument as
 * active document, matching the recommended document type.
 */
using System;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Audio
{
	public class AudioPlayerModel : Model
	{
		public AudioPlayerModel()
			:
			base()
		{
		}

		public static AudioPlayerModel Test_Create()
		{
			var model = new AudioPlayerModel ();

			model.activeDocument = AudioPlayerDocument.CreateWithoutSerialization ();

			return model;
		}

		public override Type GetRecomendedDocumentType()
		{
			return typeof( AudioPlayerDocument );
		}
	}
}
