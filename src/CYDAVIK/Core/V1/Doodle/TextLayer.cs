/*
 * A layer that also carries text settings: font texture, TrueType font, size, position, offset and
 * the text itself. CreateTextLayer gives it a transparent texture the size of rect. It does not
 * set isMonoColor, so the inherited Dispose leaves that texture in place.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class TextLayer : Layer
	{
		#region Properties
		[FontTexture]
		public Texture2D fontTexture { get; set; }
		public string text { get; set; }
		public Font ttfFont { get; set; }
		public int fontSize { get; set; }
		public Vector2 position { get; set; }
		public Vector2 offSet { get; set; }
		#endregion
		
		#region public methods
		public override string ToString()
		{
			return string.Format("Text {0}:Z={1};{2} ", id, zOrder, name);
		}
		
		public static TextLayer CreateTextLayer( Rect rect, Texture2D fontTexture, string text, Font ttfFont, int fontSize, Color color, Vector2 position, Vector2 offSet )
		{
			TextLayer l = new TextLayer();
			l.fontTexture = fontTexture;
			l.text = text;
			l.ttfFont = ttfFont;
			l.fontSize = fontSize;
			l.position = position;
			l.offSet = offSet;
			l.rect = rect;
			l.color = color;
			l.texture = CreateMonoColorTexture( (int)rect.width, (int)rect.height, new Color() );
			l.name = "text " + l.id;
			l.texture.name = "txt_layer_" + l.id;
			return l;
		}
		#endregion	
		
		public TextLayer()
			: base()
		{
			color = Color.white;
		}
	}
}
