/*
 * Serializable record that pairs a fill texture with its rotation; the second constructor sets the
 * id, texture and rotation.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class TextureFillInfo : SerializableObject 
	{
		public TextureFillInfo()
			: base()
		{
		}
		
		public TextureFillInfo( int id, FillingTextureRotation rotation, Texture2D texture )
		{
			this.id = id;
			this.texture = texture;
			this.rotation = rotation;
		}
		
		public Texture2D texture { get; set; }
		public FillingTextureRotation rotation { get; set; }
	}
}
