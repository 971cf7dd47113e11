/*
 * A canvas layer: a texture placed by rect, together with its color, mask flag, blend mode, z
 * order and other display settings. The file also holds static helpers that create, copy and merge
 * layer textures. Merging runs either on the GPU, as a shader blit read back into a texture, or on
 * the CPU with MixPixel, which composites "above over below" with non-premultiplied alpha.
 * MergeTwoLayers builds a texture sized to the box that embraces both layers, resamples the lower
 * texture into it, then composites the upper one over it. Only textures made here from a single
 * color are marked isMonoColor, and only those are destroyed by Dispose.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class Layer : SerializableObject
	{
		public bool isHided { get; set; }
		public Color color { get; set; }
		public Rect rect { get; set; }
		/// <summary>
		/// Source region of the texture in pixels. MergeDrawingTextureToLayer treats an all-zero
		/// rect as the whole texture.
		/// </summary>
		public Rect textureRect { get; set; }
		public bool isMask { get; set; }
		public Texture2D texture { get; set; }
		public BlendMode blendMode { get; set; }
		public int zOrder { get; set; }
		public string tagMarker { get; set; }
		public DrawingMode drawingMode { get; set; }
		public bool isPaintedCorrectly { get; set; }
		/// <summary>
		/// Marks a texture that CreateLayer generated from a color; Dispose destroys only textures
		/// with this flag.
		/// </summary>
		public bool isMonoColor;

		public Layer()
			: base()
		{
			color = Color.white;
		}

		#region public methods
		public override string ToString()
		{
			return string.Format("{0}:Z={1};{2} ", id, zOrder, name);
		}
		
		/// <summary>
		/// The texture is duplicated with Instantiate, so painting the clone leaves the original
		/// untouched. Only the fields listed are copied: textureRect, isPaintedCorrectly and
		/// isMonoColor keep their defaults, and the id is set by the container that clones.
		/// </summary>
		public override SerializableObject Clone()
		{
			Layer newObj = new Layer();

			newObj.isHided = this.isHided;
			newObj.color = this.color;
			newObj.rect = this.rect;
			newObj.isMask = this.isMask;
			newObj.texture = GameObject.Instantiate( this.texture );
			newObj.texture.name = "clonedLayer " + this.name;
			newObj.blendMode = this.blendMode;
			newObj.zOrder = this.zOrder;
			newObj.tagMarker = this.tagMarker;
			newObj.drawingMode = this.drawingMode;
			newObj.name = this.name;
			return newObj;
		}
		
		/// <summary>
		/// Uses tex as given. When tex is null, it creates a rect-sized texture of monoColor and
		/// flags it so that Dispose will destroy it.
		/// </summary>
		public static Layer CreateLayer( Rect rect, Texture2D tex, Color monoColor, bool isMask = false )
		{
			Layer l = new Layer();
			if (tex != null)
			{
				l.texture = tex;
			}
			else
			{
				l.texture = Layer.CreateMonoColorTexture( (int)rect.width, (int)rect.height, monoColor );
				l.isMonoColor = true;
			}
			l.name = "new " + l.id;
			l.rect = rect;
			l.isMask = isMask;
			l.texture.name = "new_layer_" + l.id;
			return l;
		}

		/// <summary>
		/// ARGB32 without mipmaps keeps the pixels directly readable and writable; the default
		/// color argument is transparent.
		/// </summary>
		public static Texture2D CreateMonoColorTexture( int width, int height, Color clr = default(Color) )
		{
			Texture2D tex = new Texture2D( width, height, TextureFormat.ARGB32, false );
			Drawing.FillTextureOneColor( tex, clr );
			return tex;
		}
		
		// copy texture from brush to layer
		public void CopyTextureToLayer( Texture2D oneActionTexture, BlendMode brushBlendMode )
		{
			// Every pixel of this layer's own size is copied without blending, so oneActionTexture
			// must be at least that large.
			int w = texture.width;
			int h = texture.height;
			for ( int i = 0; i < w; i++ )
			{
				for ( int j = 0; j < h; j++ )
				{
					texture.SetPixel( i, j, oneActionTexture.GetPixel( i, j ) );
				}
			}
			this.name = "copy " + this.id;
			texture.Apply();
		}
		
		/// <summary>
		/// Composites oneActionTexture over this layer with MixPixel, pixel by pixel, across this
		/// texture's size, then uploads the result.
		/// </summary>
		public void MergeUp( Texture2D oneActionTexture, BlendMode brushBlendMode )
		{
			int w = texture.width;
			int h = texture.height;
			for ( int i = 0; i < w; i++ )
			{
				for ( int j = 0; j < h; j++ )
				{
					texture.SetPixel( i, j, MixPixel( oneActionTexture.GetPixel( i, j ), texture.GetPixel( i, j ) ) );
				}
			}			
			this.name = "merUp " + this.id;
			texture.Apply();
		}
		
		/// <summary>
		/// GPU merge. texBelow is blitted through the MergeLayers shader, with texAbove bound as
		/// _AboveTex, into a temporary render texture of texAbove's size. The result is read back
		/// into resultingTexture, or into a new ARGB32 texture if none is given. The temporary
		/// texture and the material are released before returning.
		/// </summary>
		public static Texture2D MergeTwoTextureByShader( Texture2D texAbove, Texture2D texBelow, BlendMode blendMode = BlendMode.NORMAL, Texture2D resultingTexture = null )
		{
			int w = texAbove.width;
			int h = texAbove.height;
			
			RenderTexture rt = RenderTexture.GetTemporary( w, h );
			
			Shader mergeLayersShader = Shader.Find( "CYDAVIK/Doodle/MergeLayers" );
			Material mergeLayersMat = new Material( mergeLayersShader );
			mergeLayersMat.SetTexture( "_AboveTex", texAbove );
			// ReadPixels reads from the active render texture, so rt stays active until the
			// read-back is done and is reset afterwards.
			RenderTexture.active = rt;
			// Clearing to transparent avoids picking up stale contents from a reused temporary
			// render texture.
			GL.Clear( true, true, Color.clear, 0.0f );
			
			Graphics.Blit( texBelow, rt, mergeLayersMat );
			
			Texture2D resTex = resultingTexture;
			if (resTex == null)
			{
				resTex = new Texture2D( w, h, TextureFormat.ARGB32, false );
			}
			resTex.ReadPixels( new Rect( 0, 0, w, h ), 0, 0 );
			resTex.Apply();
			
			RenderTexture.active = null;
			RenderTexture.ReleaseTemporary( rt );
			GameObject.Destroy( mergeLayersMat );
			return resTex;
		}
		
		/// <summary>
		/// CPU version of the merge using Color32 arrays. Both textures must match texAbove's
		/// dimensions, because one index is used for all three arrays.
		/// </summary>
		public static Texture2D MergeTwoTexture( Texture2D texAbove, Texture2D texBelow, BlendMode blendMode = BlendMode.NORMAL, Texture2D resultingTexture = null )
		{
			int w = texAbove.width;
			int h = texAbove.height;
			
			Texture2D resTex = resultingTexture;
			if (resTex == null)
			{
				resTex = new Texture2D( w, h, TextureFormat.ARGB32, false );
			}
			
			Color32[] aboveL =  texAbove.GetPixels32();
			Color32[] belowL =  texBelow.GetPixels32();
			Color32[] resultingL  = new Color32[aboveL.Length];
			Color32 defaultColor = new Color32();

			for (int i = 0; i < h; i++)
			{
				int idx = i * w;
				for (int j = 0; j < w; ++j)
				{
					Color32 tmpColor = defaultColor;
					
					// Color32 converts to Color here, so the alpha and channel values below lie
					// between 0 and 1.
					Color cBelow = belowL[ idx + j ];
					Color cAbove = aboveL[ idx + j ];
					float aAbove = cAbove.a;
					float aBelow = cBelow.a;
					if (aBelow == 0)
					{
						tmpColor = cAbove;
					}
					else if (aAbove == 0)
					{
						tmpColor = cBelow;
					}
					else
					{
						// Over compositing. For example, above alpha 0.5 over below alpha 0.5
						// gives n 0.25, m 0.75, k 2/3 and l 1/3, so the alpha byte is 191 and each
						// channel is two thirds above and one third below.
						float n = (1 - aAbove) * aBelow;
						float m = aAbove + n;
						float k = aAbove / m;
						float l = n / m;
						tmpColor.a = (byte)(m * 255);
						tmpColor.r = (byte)(( cAbove.r * k + l * cBelow.r ) * 255);
						tmpColor.g = (byte)(( cAbove.g * k + l * cBelow.g ) * 255);
						tmpColor.b = (byte)(( cAbove.b * k + l * cBelow.b ) * 255);
					}
					resultingL[idx + j] = tmpColor;
				}
			}
			resTex.SetPixels32(resultingL);
			resTex.Apply();
			return resTex;
		}
		
		/// <summary>
		/// Instantiate gives a separate texture object, which the caller then owns.
		/// </summary>
		public static Texture2D CloneTexture( Texture2D originalTexture )
		{
			Texture2D tex2 = GameObject.Instantiate( originalTexture );
			Debug.Log("Layer: cloning texture " + originalTexture.name ); 
			return tex2;
		}
		
		/// <summary>
		/// Copies texture into texMerged, reading and writing each pixel at the same coordinates,
		/// for the range from (dx, dy) up to the texture size plus that displacement.
		/// </summary>
		static void RecpaleTextureAreaWithDisplacment(Texture2D texture, Texture2D texMerged, int dx, int dy)
		{
			int sizeTextureX = texture.width + dx;
			int sizeTextureY = texture.height + dy;
			
			for (int i = dx; i < sizeTextureX; i++)
			{
				for (int j = dy; j < sizeTextureY; j++)
				{
					texMerged.SetPixel(i, j, texture.GetPixel(i, j));
				}
			}
		}
		
		/// <summary>
		/// Resamples the upTexRect region of texture into the upRect area of texMerged, replacing
		/// what was there. upTexRect is converted to 0..1 coordinates, and each target pixel center
		/// is sampled bilinearly. For example, upRect 100 wide with upTexRect 50 wide on a 200-wide
		/// texture gives a width of 0.25, so target column 0 samples at u 0.00125.
		/// </summary>
		static void RecpaleTextureAreaInRect(Texture2D texture, Texture2D texMerged, Rect upRect, Rect upTexRect)
		{
			Rect newUpTextRect = new Rect ( upTexRect.x / texture.width, upTexRect.y / texture.height, upTexRect.width / texture.width, upTexRect.height / texture.height );
			
			int fromX = (int) upRect.x;
			int fromY = (int) upRect.y;
			int toX = (int) upRect.width + fromX;
			int toY = (int) upRect.height + fromY;
			
			for (int ycf = fromY; ycf < toY; ycf++)
			{
				for (int xcf = fromX; xcf < toX; xcf++)
				{
					float localX;
					float localY;
					
					localX = ( xcf - upRect.x + 0.5f ) / upRect.width;
					localY = ( ycf - upRect.y + 0.5f ) / upRect.height;
					
					float xTex = newUpTextRect.x + localX * newUpTextRect.width;
					float yTex = newUpTextRect.y + localY * newUpTextRect.height;
					texMerged.SetPixel( xcf, ycf, texture.GetPixelBilinear( xTex, yTex ) );
				}
			}
		}
		
		/// <summary>
		/// Like the displaced copy above, but it composites each pixel with MixPixel, and the loops
		/// start at 0 instead of at dx and dy.
		/// </summary>
		static void MergeTextureAreaWithDisplacment(Texture2D texture, Texture2D texMerged, int dx, int dy)
		{
			int sizeTextureX = texture.width + dx;
			int sizeTextureY = texture.height + dy;
			
			for (int i = 0; i < sizeTextureX; i++)
			{
				for (int j = 0; j < sizeTextureY; j++)
				{
					texMerged.SetPixel(i, j, MixPixel( texture.GetPixel(i, j), texMerged.GetPixel(i, j) ));
				}
			}
		}
		
		/// <summary>
		/// Uses the same resampling as RecpaleTextureAreaInRect, but composites each sample over
		/// the existing target pixel with MixPixel instead of replacing it.
		/// </summary>
		static void MergeTextureInRect(Texture2D texture, Texture2D texMerged, Rect upRect, Rect upTexRect)
		{
			Rect newUpTextRect = new Rect ( upTexRect.x / texture.width, upTexRect.y / texture.height, upTexRect.width / texture.width, upTexRect.height / texture.height );
			
			int fromX = (int) upRect.x;
			int fromY = (int) upRect.y;
			int toX = (int) upRect.width + fromX;
			int toY = (int) upRect.height + fromY;
			
			for (int xcf = fromX; xcf < toX; xcf++)
			{
				for (int ycf = fromY; ycf < toY; ycf++)
				{
					float localX;
					float localY;
					
					localX = ( xcf - upRect.x + 0.5f ) / upRect.width;
					localY = ( ycf - upRect.y + 0.5f ) / upRect.height;
					float xTex = newUpTextRect.x + localX * newUpTextRect.width;
					float yTex = newUpTextRect.y + localY * newUpTextRect.height;
					
					Color clr = Layer.MixPixel( texture.GetPixelBilinear( xTex, yTex ), texMerged.GetPixel( xcf, ycf ) );
					texMerged.SetPixel( xcf, ycf, clr );
				}
			}
		}
		
		/// <summary>
		/// True when the texture is exactly the size of its rect, so texture pixels map one to one
		/// onto canvas pixels.
		/// </summary>
		public bool IsPixelPerfect()
		{
			return ( texture.width == (int)rect.width && texture.height == (int)rect.height );
		}

		/// <summary>
		/// Builds a texture covering the rect that embraces both layers, starting as transparent
		/// grey. Each layer is offset by its position relative to the embracing rect's origin. The
		/// lower layer is copied in first and the upper one is composited over it; reversing the
		/// two calls would let the lower layer overwrite the upper.
		/// </summary>
		public static Texture2D MergeDrawingTextureToLayer( Texture2D texAbove, Rect rectAbove, Rect rectAboveTexture, Texture2D texBelow, Rect rectBelow, Rect rectBelowTexture )
		{
			if (rectAboveTexture == new Rect())
			{
				rectAboveTexture = new Rect( 0,0,texAbove.width, texAbove.height );
			}
			if (rectBelowTexture == new Rect())
			{
				rectBelowTexture = new Rect( 0,0,texBelow.width, texBelow.height );
			}

			Rect embracingRect = rectAbove.GetEmbracingRect( rectBelow );
			Texture2D resultingTexture = CreateMonoColorTexture( (int)embracingRect.width, (int)embracingRect.height, new Color( 0.5f, 0.5f, 0.5f, 0 ) );

			RecpaleTextureAreaInRect( texBelow, resultingTexture, new Rect( rectBelow.x - embracingRect.x, rectBelow.y - embracingRect.y, rectBelow.width, rectBelow.height ), rectBelowTexture );
			MergeTextureInRect ( texAbove, resultingTexture, new Rect( rectAbove.x - embracingRect.x, rectAbove.y - embracingRect.y, rectAbove.width, rectAbove.height ), rectAboveTexture );
			
			resultingTexture.Apply();
			return resultingTexture;
		}
		
		/// <summary>
		/// The merged layer sits at the embracing rect and holds the new merged texture. Because
		/// that texture is passed in, CreateLayer does not flag it isMonoColor.
		/// </summary>
		public static Layer MergeTwoLayers( Layer layerAbove, Layer layerBelow )
		{
			Rect embracingRect = layerAbove.rect.GetEmbracingRect( layerBelow.rect );
			
			Texture2D tex = MergeDrawingTextureToLayer( layerAbove.texture, layerAbove.rect, layerAbove.textureRect, layerBelow.texture, layerBelow.rect, layerBelow.textureRect );
			
			Layer resLayer = CreateLayer( embracingRect, tex, new Color( 0.5f, 0.5f, 0.5f, 0 ) );
			resLayer.name = "merTwo: " + layerAbove.id + "+" + layerBelow.id;
			return resLayer;
		}
		
		/// <summary>
		/// Transparent inputs return the other color unchanged; this also keeps alpha above zero
		/// for the divisions. For example, above (1,0,0,0.5) over below (0,0,1,1) gives alpha 1 and
		/// both weights 0.5, so the result is (0.5,0,0.5,1).
		/// </summary>
		public static Color MixPixel( Color cAbove, Color cBelow )
		{
			if (cBelow.a == 0)
				return cAbove;
			if (cAbove.a == 0)
				return cBelow;

			float alpha = cAbove.a + cBelow.a - cAbove.a * cBelow.a;
			float kAbove = cAbove.a / alpha;
			float kBelow = (1 - cAbove.a) * cBelow.a / alpha;
			Color clrRes = new Color(cAbove.r * kAbove + kBelow * cBelow.r, cAbove.g * kAbove + kBelow * cBelow.g, cAbove.b * kAbove + kBelow * cBelow.b, alpha);
			return clrRes;
		}
		
		/// <summary>
		/// Composites the upper texture onto the lower one and clears the upper to transparent grey
		/// in a single pass. If the sizes differ, it logs an error and changes nothing.
		/// </summary>
		public static void MoveTextureToSecondTextureAndClear( Texture2D textureAbove, Texture2D textureBellow )
		{
			if (textureAbove.width != textureBellow.width || textureAbove.height != textureBellow.height)
			{
				Debug.LogError("Textures are not the same!");
				return;
			}
			
			Color[] above = textureAbove.GetPixels();
			Color[] bellow = textureBellow.GetPixels();
			
			for (int i = 0; i < above.Length; i++)
			{
				bellow[i] = MixPixel( above[i], bellow[i] );
				above[i] = new Color( 0.5f, 0.5f, 0.5f, 0 );
			}
			
			textureAbove.SetPixels( above );
			textureBellow.SetPixels( bellow );

			textureAbove.Apply();
			textureBellow.Apply();
		}
		
		/// <summary>
		/// Sets every pixel to color while keeping that pixel's alpha, so shapes keep their outline
		/// and soft edges.
		/// </summary>
		public static void PaintOneColorAndKeepTransparency( Texture2D texture, Color color )
		{
			Color clr = color;
			Color[] colr = texture.GetPixels();
			for (int i = 0; i < colr.Length; i++)
			{
				clr.a = colr[i].a;
				colr[i] = clr;
			}
			
			texture.SetPixels( colr );
			texture.Apply();
		}
		#endregion
		
		/// <summary>
		/// Destroys only textures this class generated from a color; textures supplied by callers
		/// remain with them.
		/// </summary>
		public void Dispose()
		{
			if ( texture != null && isMonoColor)
			{
				GameObject.Destroy( texture );
			}	
		}
	}
}
