/*
 * Round brush that paints each stroke segment onto the drawing texture, from the previous pointer
 * position to the current one. Where a mask layer exists, it skips pixels that the mask does not
 * allow. PaintMaskedLine reads one block covering the segment plus the radius. It blends each
 * pixel inside the radius toward the brush color by a Gaussian falloff scaled by hardness, and
 * writes the block back. OnDraw then uploads the texture. m_lastPixel must first be set by the
 * inherited OnDrawingBegin. DrawMaskedLine is a one-pixel line rasterizer that uses the same mask
 * test.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class BrushWithMasking : CircleBrushTool
	{
		#region public methods
		
		public BrushWithMasking()
			: base()
		{
		}
		
		public BrushWithMasking( int id, int size, float hardness, bool forceWhite )
			: base( id, size, hardness, forceWhite )
		{
		}
		
		public override void OnDraw( Vector2 pixel )
		{
			// NumSamples is set through the Drawing class, so this tool's own AntiAlias value is
			// set again on every segment.
			Drawing.NumSamples = AntiAlias;
			// This overwrites the stored primary color itself, so it stays white after the stroke
			// as well.
			if( forceWhite )
				m_primaryColor = Color.white;
			
			//draw the line to the desired position
			PaintMaskedLine( pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture );
			
			// The next call continues from this point, so consecutive segments join into one
			// stroke.
			m_lastPixel = pixel;
			m_drawingTexture.Apply();
		}
		
		public Texture2D PaintMaskedLine( Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex )
		{
			// These defaults apply when there is no mask layer: hasMask stays false and no pixel
			// is filtered.
			bool hasMask = false;
			int layerFromX = 0;
			int layerFromY = 0;
			int width = 1;
			int height = 1;
			
			if ( m_maskLayer != null )
			{
				hasMask = true;
				layerFromX = (int)m_maskLayer.rect.x;
				layerFromY = (int)m_maskLayer.rect.y;
				height = m_maskLayer.texture.height;
				width = m_maskLayer.texture.width;
			}
			
			//colors
			Color col1 = col;
			col1.a = 0;
			// The target color is forced opaque, so the computed falloff alone decides how
			// strongly a pixel is tinted.
			col.a = 1;
			
			float rad_ = rad;
			
			//find the start and end position;
			float startY = Mathf.Clamp( Mathf.Min( from.y, to.y ) - rad_, 0, tex.height );
			float startX = Mathf.Clamp( Mathf.Min( from.x, to.x ) - rad_, 0, tex.width );
			float endY = Mathf.Clamp( Mathf.Max( from.y, to.y ) + rad_, 0, tex.height );
			float endX = Mathf.Clamp( Mathf.Max( from.x, to.x ) + rad_, 0, tex.width );
			
			//calculate a square around start<->end with the radius added plus a little bit
			float dX = endX - startX;
			float dY = endY - startY;
			
			//calc rad squerd once ;-)
			float rad_sq = (rad_ + 1) * (rad_ + 1);
			
			// The block is read once and written back once. cols is row-major, so pixel (x, y) of
			// the block is at y*dX+x.
			Color[] cols = tex.GetPixels( (int)startX, (int)startY, (int)dX, (int)dY, 0 );
			Vector2 start = new Vector2( startX, startY );
			int startIntX = (int)start.x;
			int startIntY = (int)start.y;
			for( int y = 0; y < (int)dY; y++ )
			{
				for( int x = 0; x < (int)dX; x++ )
				{
					bool shouldBeDrawn = true;
					
					// Block coordinates are turned into mask layer coordinates by subtracting the
					// mask layer's rect origin.
					int fromX = x+startIntX - layerFromX;
					int fromY = y+startIntY - layerFromY;
					bool isInRange = ( fromX >= 0 && fromX < width && fromY >= 0 && fromY < height );
					
					
					// With a mask present, pixels outside the mask layer's texture are never
					// painted.
					if ( hasMask )
					{
						if ( isInRange )
							shouldBeDrawn = m_maskPixels[ ( y + startIntY - layerFromY ) * width  + ( x + startIntX - layerFromX ) ].a > (255/77);
						else
							shouldBeDrawn = false;
					}
					if ( shouldBeDrawn)
					{
						Vector2 px = new Vector2( x, y ) + start;
						// The distance is measured from the pixel center to the nearest point on
						// the segment, so the stroke is centered on the line.
						Vector2 pxTmp = px + new Vector2( 0.5f, 0.5f );
						
						float dt = (pxTmp - Mathfx.NearestPointStrict( from, to, pxTmp )).sqrMagnitude;
						//make a round circle
						if( dt > rad_sq )
							continue;
						
						dt = Mathf.Sqrt( dt );
						
						float alpha;
						// Below hardness 0.99, the real distance goes to GaussFalloff; otherwise
						// one hundredth of it is passed.
						if (hardness < 0.99f)
						{
							alpha = Mathfx.GaussFalloff( dt, rad ) * hardness;
						}
						else
						{
							alpha = Mathfx.GaussFalloff( dt/100, rad ) * hardness;
						}
						
						if( alpha > 0 )
						{
							Color colorRes;
							colorRes = new Color();
							Color colP = cols[ y * (int)dX + x ]; 
							// A nearly transparent pixel starts from the brush RGB with zero
							// alpha, so its hidden color is not blended into the result.
							if ( colP.a > 0.00001f )
							{
								colorRes = Color.Lerp( colP, col, alpha );
							}
							else
							{
								colP = new Color( col.r, col.g, col.b, 0 );
								colorRes = Color.Lerp( colP, col, alpha );
							}
							Color tmpPx = cols[ y * (int)dX + x ];
							// If the existing pixel is more opaque than the result, it is kept, so
							// overlapping segments never lower alpha already painted.
							if (tmpPx.a > colorRes.a)
							{
								colorRes = tmpPx;
							}
							cols[ y * (int)dX + x ] = colorRes;
						}
					}
				}
			}
			// The block is written back at the same origin; Apply is left to the caller.
			tex.SetPixels( (int)start.x, (int)start.y, (int)dX, (int)dY, cols, 0 );
			return tex;
		}
		
		/// <summary>
		/// Draws a one-pixel line in the primary color with an accumulated-error step along the
		/// longer axis, testing each pixel against the mask when one exists; the texture is not
		/// applied here.
		/// </summary>
		public void DrawMaskedLine( int x0, int y0, int x1, int y1, Texture2D texture)
		{
			bool hasMask = false;
			int fromX = 0;
			int fromY = 0;
			int width = 1;
			
			if ( m_maskLayer != null )
			{
				hasMask = true;
				fromX = (int)m_maskLayer.rect.x;
				fromY = (int)m_maskLayer.rect.y;
				width = (int)m_maskLayer.rect.width;
			}
			
			bool isSwapped = false;
			// Steep lines are transposed so the loop runs along the longer axis, and isSwapped
			// restores the axes when plotting. For example, (0,0)-(2,5) becomes (0,0)-(5,2).
			if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
			{
				SwapInt(ref x0, ref y0);
				SwapInt(ref x1, ref y1);
				isSwapped = true;
			}
			
			// The endpoints are ordered by x so the loop counts upward, while y steps toward y1 in
			// either direction.
			if(x0 > x1)
			{
				SwapInt(ref x0, ref x1);
				SwapInt(ref y0, ref y1);
			}
			
			int deltax = x1 - x0;
			int deltay = y1 - y0;
			// error is the slope magnitude. For (0,0)-(5,2) it is 0.4, and the plotted points are
			// (0,0),(1,0),(2,1),(3,1),(4,2),(5,2), because y advances whenever the running sum
			// passes 0.5.
			float error = Mathf.Abs((float)deltay / deltax);
			float accumError = 0;
			int y = y0;
			for(int x = x0; x <= x1; x++)
			{
				bool shouldBeDrawn = true;
				if(isSwapped)
				{
					// In the transposed case y holds the real x, so both the mask lookup and
					// SetPixel use (y, x).
					if (hasMask)
						shouldBeDrawn = IsMaskPixelSet( y - fromX, x - fromY, width );
					if ( shouldBeDrawn )
						texture.SetPixel(y, x, m_primaryColor);
				}
				else
				{
					if (hasMask)
						shouldBeDrawn = IsMaskPixelSet( x - fromX, y - fromY, width );
					if ( shouldBeDrawn )
						texture.SetPixel(x, y, m_primaryColor);
				}
				
				accumError += error;
				if(accumError > 0.5f)
				{
					y += (y1 > y0 ? 1 : -1);
					accumError--;
				}
			}
		}
		#endregion
	}
}
