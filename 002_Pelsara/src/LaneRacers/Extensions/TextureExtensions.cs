/*
 * CPU-side image helpers for Unity textures: a material pass read back into a new Texture2D,
 * greyscale pixel writes, a 3x3 box blur, a one-pixel alpha dilation, solid fills, bordered boxes,
 * and barycentric triangle rasterising with blended or callback colours. Blur and Dilate gather
 * results in a temporary array before writing, so every result comes from the unmodified image,
 * and they call Apply themselves. Fill, DrawBox and DrawTriangle only call SetPixel, so the caller
 * must call Apply before the GPU copy shows their changes.
 */
using Pelsara.LaneRacers.Utility;
using UnityEngine;

namespace Pelsara.LaneRacers.Extensions
{
    public static class TextureExtensions
    {
        /// <summary>
        /// Callback that receives the three barycentric weights of a pixel and returns that pixel's
        /// colour.
        /// </summary>
        public delegate Color GetTriangleColor( float  w0, float w1, float w2 );

        #region Texture Extension
        public static Texture2D Blit( this Texture texture, Material material )
        {
            // The destination is ARGB32 with no mipmaps and has the same size as the source.
            var des = new Texture2D( texture.width, texture.height, TextureFormat.ARGB32, false );
            var active = new RenderTexture( texture.width, texture.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear );

            // The material renders the source into the linear render texture, which must then be
            // made active, because ReadPixels copies from RenderTexture.active.
            UnityEngine.Graphics.Blit( texture, active, material );
            RenderTexture.active = active;

            des.ReadPixels( new Rect( 0, 0, texture.width, texture.height ), 0, 0, false );
            // Apply uploads the read pixels so the returned texture can be used on the GPU.
            des.Apply();

            return des;
        }
        #endregion

        #region Texture2D Extension
        public static void SetPixel( this Texture2D texture, int x, int y, float value )
        {
            // The value is clamped, then written as opaque grey: 1.4 becomes white and -0.2
            // becomes black.
            value = Mathf.Clamp01( value );
            texture.SetPixel( x, y, new Color( value, value, value ) );
        }

        public static void Blur( this Texture2D texture )
        {
            // Results go here first, so later pixels still average unblurred neighbours.
            Color[,] tempColors = new Color[texture.width, texture.height];

            for ( int x = 0; x < texture.width; x++ )
            {
                for ( int y = 0; y < texture.height; y++ )
                {
                    // Nine samples around (x, y); coordinates past an edge are clamped back
                    // inside, so edge pixels count more than once. At corner (0, 0) it reads (0,
                    // 0) four times, (0, 1) and (1, 0) twice, and (1, 1) once.
                    Color[] colors = new Color[9];

                    colors[0] = texture.GetPixel( Mathf.Max( 0, x - 1 ), Mathf.Max( 0, y - 1 ) );
                    colors[1] = texture.GetPixel( Mathf.Max( 0, x - 1 ), y );
                    colors[2] = texture.GetPixel( Mathf.Max( 0, x - 1 ), Mathf.Min( texture.height - 1, y + 1 ) );
                    colors[3] = texture.GetPixel( x, Mathf.Max( 0, y - 1 ) );
                    colors[4] = texture.GetPixel( x, y );
                    colors[5] = texture.GetPixel( x, Mathf.Min( texture.height - 1, y + 1 ) );
                    colors[6] = texture.GetPixel( Mathf.Min( texture.width - 1, x + 1 ), Mathf.Max( 0, y - 1 ) );
                    colors[7] = texture.GetPixel( Mathf.Min( texture.width - 1, x + 1 ), y );
                    colors[8] = texture.GetPixel( Mathf.Min( texture.width - 1, x + 1 ), Mathf.Min( texture.height - 1, y + 1 ) );

                    float r = 0;
                    float g = 0;
                    float b = 0;
                    float a = 0;
                    for ( int i = 0; i < colors.Length; i++ )
                    {
                        r += colors[i].r;
                        g += colors[i].g;
                        b += colors[i].b;
                        a += colors[i].a;
                    }

                    // Equal weights of 1/9 give a plain box average, alpha included.
                    r /= 9f;
                    g /= 9f;
                    b /= 9f;
                    a /= 9f;

                    tempColors[x, y] = new Color( r, g, b, a );
                }
            }

            for ( int x = 0; x < texture.width; x++ )
            {
                for ( int y = 0; y < texture.height; y++ )
                {
                    texture.SetPixel( x, y, tempColors[x, y] );
                }
            }

            texture.Apply();
        }

        public static void Dilate( this Texture2D texture )
        {
            // Unset entries stay (0, 0, 0, 0), which lets the write-back pass tell untouched
            // pixels apart.
            Color[,] tempColors = new Color[texture.width, texture.height];

            for ( int x = 0; x < texture.width; x++ )
            {
                for ( int y = 0; y < texture.height; y++ )
                {
                    Color color = texture.GetPixel( x, y );
                    // Pixels above half alpha count as filled, and each four-way neighbour at or
                    // below half alpha receives this pixel's colour. Reads come from the original
                    // texture, so one call grows filled areas by one pixel.
                    if ( color.a > 0.5f )
                    {
                        if ( x > 0 )
                        {
                            Color neighbor = texture.GetPixel( x - 1, y );
                            if ( neighbor.a <= 0.5f )
                            {
                                // When a transparent pixel borders several filled ones, the one
                                // visited last wins; the loops run x outer and y inner.
                                tempColors[x - 1, y] = color;
                            }
                        }

                        if ( y > 0 )
                        {
                            Color neighbor = texture.GetPixel( x, y - 1 );
                            if ( neighbor.a <= 0.5f )
                            {
                                tempColors[x, y - 1] = color;
                            }
                        }

                        if ( x + 1 < texture.width )
                        {
                            Color neighbor = texture.GetPixel( x + 1, y );
                            if ( neighbor.a <= 0.5f )
                            {
                                tempColors[x + 1, y] = color;
                            }
                        }

                        if ( y + 1 < texture.height )
                        {
                            Color neighbor = texture.GetPixel( x, y + 1 );
                            if ( neighbor.a <= 0.5f )
                            {
                                tempColors[x, y + 1] = color;
                            }
                        }
                    }
                }
            }

            for ( int x = 0; x < texture.width; x++ )
            {
                for ( int y = 0; y < texture.height; y++ )
                {
                    // Only entries that received a colour are written; any such colour has alpha
                    // above 0.5, so it always passes this test.
                    if ( tempColors[x, y].a > 0.0f )
                    {
                        texture.SetPixel( x, y, tempColors[x, y] );
                    }
                }
            }

            texture.Apply();
        }

        public static void Fill( this Texture2D texture, Color color )
        {
            for ( int y = 0; y < texture.height; y++ )
            {
                for ( int x = 0; x < texture.width; x++ )
                {
                    texture.SetPixel( x, y, color );
                }
            }
        }

        public static void DrawBox( this Texture2D texture, Vector2 position, Vector2 size, Color color )
        {
            // Using the same colour for fill and border gives a solid rectangle.
            DrawBox( texture, position, size, color, color );
        }

        public static void DrawBox( this Texture2D texture, Vector2 position, Vector2 size, Color color, Color strokeColor )
        {
            // Casts truncate: position (2.7, 1) with size (4, 3) gives x from 2 to 5 and y from 1
            // to 3.
            int startX = (int)position.x;
            int startY = (int)position.y;

            int endX = (int)(position.x + size.x);
            int endY = (int)(position.y + size.y);

            for ( int y = startY; y < endY; ++y )
            {
                for ( int x = startX; x < endX; ++x )
                {
                    // The outermost one-pixel ring gets strokeColor and the interior gets color; a
                    // box 2 pixels or less across is all border.
                    if ( x == startX || x == endX - 1 || y == startY || y == endY - 1 )
                    {
                        texture.SetPixel( x, y, strokeColor );
                    }
                    else
                    {
                        texture.SetPixel( x, y, color );
                    }
                }
            }
        }

        public static void DrawTriangle( this Texture2D texture, Vector2[] points, GetTriangleColor colorDelegate )
        {
            // This overload passes no colour array, so the callback decides the colour of every
            // pixel.
            DrawTriangle( texture, points, null, colorDelegate );
        }

        public static void DrawTriangle( this Texture2D texture, Vector2[] points, Color[] colors )
        {
            // With no callback, the private overload blends colors by the barycentric weights, so
            // colors needs at least three entries.
            DrawTriangle( texture, points, colors, null );
        }

        /// <summary>
        /// points needs at least three entries. Pixels are tested at integer coordinates inside the
        /// triangle's bounding box, which is rounded outward and clamped to the texture.
        /// </summary>
        static void DrawTriangle( this Texture2D texture, Vector2[] points, Color[] colors, GetTriangleColor colorDelegate, bool useShadowing = false )
        {
            int minX = Mathf.FloorToInt( Mathf.Min( points[0].x, points[1].x, points[2].x ) );
            int minY = Mathf.FloorToInt( Mathf.Min( points[0].y, points[1].y, points[2].y ) );
            int maxX = Mathf.CeilToInt( Mathf.Max( points[0].x, points[1].x, points[2].x ) );
            int maxY = Mathf.CeilToInt( Mathf.Max( points[0].y, points[1].y, points[2].y ) );

            minX = Mathf.Max( minX, 0 );
            minY = Mathf.Max( minY, 0 );
            maxX = Mathf.Min( maxX, texture.width - 1 );
            maxY = Mathf.Min( maxY, texture.height - 1 );

            Color color;
            Vector2 p = new Vector2();
            Vector2 uvForward = Vector2.up;
            for ( p.y = minY; p.y <= maxY; ++p.y )
            {
                for ( p.x = minX; p.x <= maxX; ++p.x )
                {
                    float w0, w1, w2;
                    MathUtility.FastBaryCentric( p, points[0], points[1], points[2], out w0, out w1, out w2 );
                    // A pixel is drawn when all three weights are non-negative, which includes
                    // pixels lying exactly on an edge.
                    if ( w0 >= 0.0f && w1 >= 0.0f && w2 >= 0.0f )
                    {
                        // A pixel with a zero weight is skipped when MathUtility.IsInShadow holds
                        // for the edge paired with that weight, with up as the reference
                        // direction; the public overloads leave this off.
                        if ( useShadowing )
                        {
                            if ( w0 == 0 && MathUtility.IsInShadow( points[0], points[1], uvForward ) )
                            {
                                continue;
                            }
                            if ( w1 == 0 && MathUtility.IsInShadow( points[1], points[2], uvForward ) )
                            {
                                continue;
                            }
                            if ( w2 == 0 && MathUtility.IsInShadow( points[2], points[0], uvForward ) )
                            {
                                continue;
                            }
                        }

                        if ( colorDelegate != null )
                        {
                            color = colorDelegate( w0, w1, w2 );
                        }
                        else
                        {
                            // A weighted blend of the three vertex colours: weights (0.5, 0.25,
                            // 0.25) give half of colors[0] plus a quarter of each of the others.
                            color = (colors[0] * w0) + (colors[1] * w1) + (colors[2] * w2);
                        }

                        texture.SetPixel( Mathf.FloorToInt( p.x ), Mathf.FloorToInt( p.y ), color );
                    }
                }
            }
        }
        #endregion
    }
}
