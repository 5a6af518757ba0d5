/*
 * Holds a width × height grid of Unity colors in one row-major array and offers pixel access,
 * image filters and triangle rasterization over it. Blur and Dilate compute into a temporary array
 * and then write back, so each pass reads only the previous pass's values. Triangle drawing comes
 * in two forms. The bounding-box form colors covered pixels from weights or vertex colors. The
 * scanline form uses TriangleEdge and TriangleSpan to step interpolated weights row by row and
 * calls the color delegate for each pixel. GetTexture copies the finished grid into a new
 * Texture2D.
 */
using UnityEngine;

using Pelsara.LaneRacers.Utility;

namespace Pelsara.LaneRacers.Graphics
{
    public class ColorBuffer
    {
        /// <summary>
        /// Called once per drawn pixel with three weights; in DrawTriangleScanline they are the
        /// interpolated components of the unit vectors given to the three vertices.
        /// </summary>
        public delegate Color GetTriangleColor(float w0, float w1, float w2);

        /// <summary>
        /// Row-major pixel store of length width * height; pixel (x, y) sits at index y * width +
        /// x.
        /// </summary>
        Color[] buffer;
        int width;
        int height;

        public ColorBuffer(int width, int height)
        {
            // Every entry starts as the default Color with all components 0, which Dilate treats
            // as empty because its alpha is 0.
            buffer = new Color[width * height];
            this.width = width;
            this.height = height;
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }

        public void SetPixel(int x, int y, float value)
        {
            // Out-of-range values are clamped first, so 1.7 becomes white and -0.2 black; the
            // three-component Color constructor sets alpha to 1.
            value = Mathf.Clamp01(value);
            buffer[GetIndex(x, y)] = new Color(value, value, value);
        }

        public void SetPixel(int x, int y, Color color)
        {
            buffer[GetIndex(x, y)] = color;
        }

        /// <summary>
        /// There is no bounds check. An x outside 0..width-1 shifts into a neighbouring row: with
        /// width 4, (-1, 1) gives index 3, which is (3, 0). Only indices outside the whole array
        /// throw.
        /// </summary>
        int GetIndex(int x, int y)
        {
            return (y * width) + x;
        }

        public Color GetPixel(int x, int y)
        {
            return buffer[GetIndex(x, y)];
        }

        /// <summary>
        /// 3×3 box blur: each output pixel is the mean of itself and its eight neighbours, with
        /// coordinates clamped to the edges so border pixels repeat. At corner (0, 0) the samples
        /// are (0,0) four times, (1,0) twice, (0,1) twice and (1,1) once, so the corner keeps
        /// weight 4/9.
        /// </summary>
        public void Blur()
        {
            // Results go into a separate array so later pixels still average the unblurred values.
            Color[] newBuffer = new Color[width * height];

            for(int x = 0; x < width; x++)
            {
                for(int y = 0; y < height; y++)
                {
                    Color[] colors = new Color[9];
                    colors[0] = GetPixel(Mathf.Max(0, x - 1), Mathf.Max(0, y - 1));
                    colors[1] = GetPixel(Mathf.Max(0, x - 1), y);
                    colors[2] = GetPixel(Mathf.Max(0, x - 1), Mathf.Min(height - 1, y + 1));

                    colors[3] = GetPixel(x, Mathf.Max(0, y - 1));
                    colors[4] = GetPixel(x, y);
                    colors[5] = GetPixel(x, Mathf.Min(height - 1, y + 1));

                    colors[6] = GetPixel(Mathf.Min(width - 1, x + 1), Mathf.Max(0, y - 1));
                    colors[7] = GetPixel(Mathf.Min(width - 1, x + 1), y);
                    colors[8] = GetPixel(Mathf.Min(width - 1, x + 1), Mathf.Min(height - 1, y + 1));

                    float r = 0;
                    float g = 0;
                    float b = 0;
                    float a = 0;

                    for(int i = 0; i < colors.Length; i++)
                    {
                        r += colors[i].r;
                        g += colors[i].g;
                        b += colors[i].b;
                        a += colors[i].a;
                    }

                    // Alpha is averaged too, so transparency spreads across edges along with
                    // color.
                    r /= 9;
                    g /= 9;
                    b /= 9;
                    a /= 9;

                    newBuffer[GetIndex(x, y)] = new Color(r, g, b, a);
                }
            }

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    SetPixel(x, y, newBuffer[GetIndex(x, y)]);
                }
            }
        }

        /// <summary>
        /// Grows opaque regions by one pixel per pass. Every pixel with alpha above 0.5 copies its
        /// color into each of its four direct neighbours whose alpha is 0.5 or less. A passes value
        /// of zero or less leaves the buffer unchanged.
        /// </summary>
        public void Dilate(int passes)
        {
           for(int i = 0; i < passes; i++)
           {
               // A fresh array per pass starts with alpha 0 everywhere, so entries nobody wrote
               // can be recognised and skipped when copying back.
               Color[] newBuffer = new Color[width * height];

                for(int x = 0; x < width; x++)
                {
                    for(int y = 0; y < height; y++)
                    {
                        Color col = GetPixel(x, y);

                        // When two opaque pixels border the same empty one, the one visited later
                        // wins; the visit order is x-major, then y.
                        if(col.a > 0.5f)
                        {
                            if(x > 0)
                            {
                                Color leftCol = GetPixel(x - 1, y);

                                if(leftCol.a <= 0.5f)
                                    newBuffer[GetIndex(x - 1, y)] = col;
                            }
                            if(y > 0)
                            {
                                Color upCol = GetPixel(x, y - 1);

                                if(upCol.a <= 0.5f)
                                    newBuffer[GetIndex(x, y - 1)] = col;
                            }
                            if(x + 1 < width)
                            {
                                Color rightCol = GetPixel(x + 1, y);

                                if(rightCol.a <= 0.5f)
                                    newBuffer[GetIndex(x + 1, y)] = col;
                            }
                            if(y + 1 < height)
                            {
                                Color downCol = GetPixel(x, y + 1);

                                if(downCol.a <= 0.5f)
                                    newBuffer[GetIndex(x, y + 1)] = col;
                            }
                        }
                    }
                }

                // Only entries written this pass have alpha above 0, since they came from pixels
                // above 0.5, so untouched pixels keep their old value.
                for(int x = 0; x < width; x++)
                {
                    for(int y = 0; y < height; y++)
                    {
                        int index = GetIndex(x, y);
                        if(newBuffer[index].a > 0)
                        {
                            SetPixel(x, y, newBuffer[index]);
                        }
                    }
                }
            }
        }

        public void Fill(Color color)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    SetPixel(x, y, color);
                }
            }
        }

        /// <summary>
        /// Colors each covered pixel with the delegate's result for that pixel's weights.
        /// </summary>
        public void DrawTriangle(Vector2[] points, GetTriangleColor colorDelegate)
        {
            DrawTriangle(points, null, colorDelegate);
        }

        /// <summary>
        /// Blends the three vertex colors by the weights; colors must hold at least three entries,
        /// in the same order as points.
        /// </summary>
        public void DrawTriangle(Vector2[] points, Color[] colors)
        {
            DrawTriangle(points, colors, null);
        }

        /// <summary>
        /// Tests every integer point inside the triangle's floor/ceil bounds, clipped to the
        /// buffer, using the weights from MathUtility.FastBaryCentric. A point is drawn when all
        /// three weights are non-negative, so points on an edge count as inside. Example: vertices
        /// (0.5, 0.5), (3.2, 0.5) and (0.5, 2.7) give x 0..4 and y 0..3 before clipping. A non-null
        /// delegate takes precedence over colors.
        /// </summary>
        void DrawTriangle(Vector2[] points, Color[] colors, GetTriangleColor colorDelegate, bool useShadowing = false)
        {
            int minX = Mathf.FloorToInt(Mathf.Min(points[0].x, points[1].x, points[2].x));
            int minY = Mathf.FloorToInt(Mathf.Min(points[0].y, points[1].y, points[2].y));
            int maxX = Mathf.CeilToInt(Mathf.Max(points[0].x, points[1].x, points[2].x));
            int maxY = Mathf.CeilToInt(Mathf.Max(points[0].y, points[1].y, points[2].y));

            minX = Mathf.Max(minX, 0);
            minY = Mathf.Max(minY, 0);
            maxX = Mathf.Min(maxX, width - 1);
            maxY = Mathf.Min(maxY, height - 1);

            // Pixels are sampled at integer coordinates, that is at pixel corners rather than
            // centres.
            Vector2 p = new Vector2();

            Color c = Color.black;

            Vector2 up = Vector2.up;

            float w0 = 0;
            float w1 = 0;
            float w2 = 0;

            for(p.y = minY; p.y <= maxY; p.y++)
            {
                for(p.x = minX; p.x <= maxX; p.x++)
                {
                    MathUtility.FastBaryCentric(p, points[0], points[1], points[2], out w0, out w1, out w2);

                    if(w0 >= 0 && w1 >= 0 && w2 >= 0)
                    {
                        // With shadowing on, a point whose weight is exactly 0 is skipped when
                        // MathUtility.IsInShadow returns true for the paired vertices and the up
                        // vector. w0 pairs with points 0–1, w1 with 1–2 and w2 with 2–0.
                        if(useShadowing)
                        {
                            if(w0 == 0 && MathUtility.IsInShadow(points[0], points[1], up))
                                continue;
                            if (w1 == 0 && MathUtility.IsInShadow(points[1], points[2], up))
                                continue;
                            if (w2 == 0 && MathUtility.IsInShadow(points[2], points[0], up))
                                continue;
                        }

                        if (colorDelegate != null)
                            c = colorDelegate(w0, w1, w2);
                        else
                            c = (colors[0] * w0) + (colors[1] * w1) + (colors[2] * w2);

                        // p holds whole numbers here, so the floor only converts to int.
                        SetPixel(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), c);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the clipped bounding box in a serpentine path. Each step moves one column;
        /// reaching either horizontal bound moves one row down and reverses direction. Every
        /// visited cell is painted red, then repainted green when all MathUtility.Barycentric
        /// weights are non-negative. The loop stops once past maxY or after 5000 steps.
        /// </summary>
        public void DrawTriangleOptimized(Vector2[] points, GetTriangleColor colorDelegate)
        {
            int minX = Mathf.FloorToInt(Mathf.Min(points[0].x, points[1].x, points[2].x));
            int minY = Mathf.FloorToInt(Mathf.Min(points[0].y, points[1].y, points[2].y));
            int maxX = Mathf.CeilToInt(Mathf.Max(points[0].x, points[1].x, points[2].x));
            int maxY = Mathf.CeilToInt(Mathf.Max(points[0].y, points[1].y, points[2].y));

            Debug.Log("Going to draw triangle with bounds: " + minX + ", " + minY + "  ---  " + maxX + ", " + maxY + "  triangle: " + points[0] + " - " + points[1] + " - " + points[2]);

            minX = Mathf.Max(minX, 0);
            minY = Mathf.Max(minY, 0);
            maxX = Mathf.Min(maxX, width - 1);
            maxY = Mathf.Min(maxY, height - 1);

            Vector2 p = new Vector2(minX, minY);

            bool translateRight = true;

            int tries = 0;

            float w0 = 0;
            float w1 = 0;
            float w2 = 0;

            while(tries < 5000 && p.y <= maxY)
            {
                tries++;
                MathUtility.Barycentric(p, points[0], points[1], points[2], out w0, out w1, out w2);

                SetPixel(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Color.red);

                if(w0 >= 0 && w1 >= 0 && w2 >= 0)
                {
                    SetPixel(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Color.green);
                }

                if(p.x >= maxX)
                {
                    translateRight = false;
                    p.y += 1f;
                }

                if(p.x <= minX)
                {
                    translateRight = true;
                    p.y += 1f;
                }

                if(translateRight)
                {
                    p.x += 1f;
                }
                else
                {
                    p.x -= 1f;
                }
            }
        }

        int GetLowerLeftPoint(Vector2[] points)
        {
            int ll = 0;
            float y = float.MaxValue;
            float x = float.MaxValue;

            for(int i = 0; i < points.Length; i++)
            {
                if (points[i].x - float.Epsilon <= x && points[i].y < y)
                {
                    y = points[i].y;
                    ll = i;
                }
            }

            return ll;
        }

        int GetUpperRightPoint(Vector2[] points)
        {
            int ur = 0;
            float y = float.MinValue;
            float x = float.MinValue;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].x + float.Epsilon >= x && points[i].y > y)
                {
                    y = points[i].y;
                    ur = i;
                }
            }

            return ur;
        }

        /// <summary>
        /// A triangle side in integer coordinates with a color vector at each end. The constructor
        /// orders the ends so that Y1 &lt;= Y2, and swaps them when the two y values are equal.
        /// </summary>
        public class TriangleEdge
        {
            public Vector3 Color1;
            public Vector3 Color2;

            public int X1;
            public int Y1;

            public int X2;
            public int Y2;

            public TriangleEdge(Vector3 color1, int x1, int y1, Vector3 color2, int x2, int y2)
            {
                if(y1 < y2)
                {
                    this.Color1 = color1;
                    this.X1 = x1;
                    this.Y1 = y1;

                    this.Color2 = color2;
                    this.X2 = x2;
                    this.Y2 = y2;
                }
                else
                {
                    this.Color1 = color2;
                    this.X1 = x2;
                    this.Y1 = y2;

                    this.Color2 = color1;
                    this.X2 = x1;
                    this.Y2 = y1;
                }
            }
        }

        /// <summary>
        /// One horizontal segment of a row, bounded by two edges. The constructor orders the ends
        /// so that X1 &lt;= X2, carrying each color vector with its x.
        /// </summary>
        public class TriangleSpan
        {
            public Vector3 Color1;
            public Vector3 Color2;

            public int X1;

            public int X2;

            ColorBuffer buffer;

            public TriangleSpan(Vector3 color1, int x1, Vector3 color2, int x2, ColorBuffer buffer)
            {
                if(x1 < x2)
                {
                    this.Color1 = color1;
                    this.X1 = x1;
                    this.Color2 = color2;
                    this.X2 = x2;
                }
                else
                {
                    this.Color1 = color2;
                    this.X1 = x2;
                    this.Color2 = color1;
                    this.X2 = x1;
                }

                this.buffer = buffer;
            }

            /// <summary>
            /// Draws columns X1 up to but not including X2 on row y. It steps the color vector
            /// linearly from Color1 toward Color2 and hands its three components to the delegate.
            /// Example: X1 = 2 and X2 = 6 give dt = 0.25, so t is 0, 0.25, 0.5 and 0.75 at x =
            /// 2..5; Color2 itself is never reached.
            /// </summary>
            public void Draw(int y, GetTriangleColor colorDelegate)
            {
                int dx = X2 - X1;

                // A zero-width span draws nothing, which also avoids dividing by zero when
                // computing dt.
                if(dx == 0)
                {
                    return;
                }

                Vector3 dColor = Color2 - Color1;

                float t = 0;
                float dt = 1f / dx;

                for(int x = X1; x < X2; x++)
                {
                    Vector3 colorValues = Color1 + (dColor * t);
                    Color col = colorDelegate(colorValues.x, colorValues.y, colorValues.z);
                    buffer.SetPixel(x, y, col);
                    t += dt;
                }
            }
        }

        /// <summary>
        /// Vertex coordinates are truncated to int, and vertices 0, 1 and 2 carry the unit vectors
        /// red, green and blue. The interpolated vector handed to the delegate therefore serves as
        /// the three vertex weights. The tallest edge covers every row of the triangle, so rows are
        /// filled between it and each of the other two edges in turn.
        /// </summary>
        public void DrawTriangleScanline(Vector2[] points, GetTriangleColor colorDelegate)
        {

            Vector3 red = new Vector3(1f, 0, 0);
            Vector3 green = new Vector3(0, 1f, 0);
            Vector3 blue = new Vector3(0, 0, 1f);

            TriangleEdge[] edges = new TriangleEdge[]
            {
                new TriangleEdge(red,   (int)points[0].x, (int)points[0].y,    green, (int)points[1].x, (int)points[1].y),
                new TriangleEdge(green, (int)points[1].x, (int)points[1].y,    blue,  (int)points[2].x, (int)points[2].y),
                new TriangleEdge(blue,  (int)points[2].x, (int)points[2].y,    red,   (int)points[0].x, (int)points[0].y),
            };

            int maxY = 0;
            int maxIndex = 0;

            // The edge with the largest Y2 − Y1 wins, and ties keep the earlier edge. If all edges
            // are flat, maxIndex stays 0 and nothing is drawn.
            for (int i = 0; i < 3; i++)
            {
                int y = edges[i].Y2 - edges[i].Y1;

                if (y > maxY)
                {
                    maxY = y;
                    maxIndex = i;
                }
            }

            // C and D are the two remaining edges, in cyclic order.
            int C = (maxIndex + 1) % 3;
            int D = (maxIndex + 2) % 3;

            DrawSpanBetweenEdges(edges[maxIndex], edges[C], colorDelegate);
            DrawSpanBetweenEdges(edges[maxIndex], edges[D], colorDelegate);
        }

        /// <summary>
        /// Fills rows edge2.Y1 up to but not including edge2.Y2, taking x and color from both edges
        /// on each row. w1 starts at edge2's first row, expressed as a fraction along edge1, and
        /// both parameters advance by one row's share. Example: edge1 covers y 0..10 and edge2
        /// covers y 4..10, so w1 starts at 0.4 with step 0.1 and w2 starts at 0 with step 1/6. w1
        /// stays within 0..1 only while edge2's rows lie inside edge1's. A flat edge on either side
        /// returns without drawing.
        /// </summary>
        void DrawSpanBetweenEdges(TriangleEdge edge1, TriangleEdge edge2, GetTriangleColor colorDelegate)
        {
            float edge1Dy = edge1.Y2 - edge1.Y1;

            if(edge1Dy == 0)
            {
                return;
            }

            float edge2Dy = edge2.Y2 - edge2.Y1;

            if(edge2Dy == 0)
            {
                return;
            }

            float edge1Dx = edge1.X2 - edge1.X1;
            float edge2Dx = edge2.X2 - edge2.X1;

            Vector3 edge1Dcolor = edge1.Color2 - edge1.Color1;
            Vector3 edge2Dcolor = edge2.Color2 - edge2.Color1;

            float w1 = (edge2.Y1 - edge1.Y1) / edge1Dy;
            float wstep1 = 1f / edge1Dy;

            float w2 = 0;
            float wstep2 = 1f / edge2Dy;

            for(int i = edge2.Y1; i < edge2.Y2; i++)
            {
                // x positions are truncated toward zero after scaling. The span reorders its ends
                // when edge2 lies left of edge1.
                TriangleSpan span = new TriangleSpan(
                    edge1.Color1 + (edge1Dcolor * w1),
                    edge1.X1 + (int)(edge1Dx * w1),

                    edge2.Color1 + (edge2Dcolor * w2),
                    edge2.X1 + (int)(edge2Dx * w2),
                    this);

                span.Draw(i, colorDelegate);

                w1 += wstep1;
                w2 += wstep2;
            }
        }

        /// <summary>
        /// Copies the grid into a new Texture2D of the same size. SetPixels reads the array row by
        /// row from the bottom-left, so y = 0 becomes the texture's bottom row.
        /// </summary>
        public Texture2D GetTexture()
        {
            Texture2D tex = new Texture2D(width, height);

            tex.SetPixels(buffer);

            return tex;
        }
    }
}
