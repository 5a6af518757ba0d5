// Stand-in for the Unity engine (UnityEngine.Rect): an axis-aligned 2D rectangle (x, y = its minimum corner).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// A 2D rectangle given by its minimum corner (x, y) and its size.
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
        {
            return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        }

        [JsonIgnore]
        public Vector2 position
        {
            get { return new Vector2(x, y); }
            set { x = value.x; y = value.y; }
        }

        [JsonIgnore]
        public Vector2 size
        {
            get { return new Vector2(width, height); }
            set { width = value.x; height = value.y; }
        }

        [JsonIgnore]
        public Vector2 center
        {
            get { return new Vector2(x + width / 2f, y + height / 2f); }
            set { x = value.x - width / 2f; y = value.y - height / 2f; }
        }

        [JsonIgnore]
        public Vector2 min
        {
            get { return new Vector2(xMin, yMin); }
            set { xMin = value.x; yMin = value.y; }
        }

        [JsonIgnore]
        public Vector2 max
        {
            get { return new Vector2(xMax, yMax); }
            set { xMax = value.x; yMax = value.y; }
        }

        /// <summary>Setting it keeps xMax where it is.</summary>
        [JsonIgnore]
        public float xMin
        {
            // With a negative width this returns the smaller of x and x + width, and xMax returns
            // the larger. Unity's xMin is always x and its xMax always x + width, so in Unity
            // Contains is false for every point when the width is negative.
            get { return Mathf.Min(x, x + width); }
            set { float oldMax = xMax; x = value; width = oldMax - x; }
        }

        /// <summary>Setting it keeps yMax where it is.</summary>
        [JsonIgnore]
        public float yMin
        {
            get { return Mathf.Min(y, y + height); }
            set { float oldMax = yMax; y = value; height = oldMax - y; }
        }

        [JsonIgnore]
        public float xMax
        {
            get { return Mathf.Max(x, x + width); }
            set { width = value - x; }
        }

        [JsonIgnore]
        public float yMax
        {
            get { return Mathf.Max(y, y + height); }
            set { height = value - y; }
        }

        /// <summary>True when the point lies inside (minimum edges included, maximum edges excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        /// <summary>Ignores z.</summary>
        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect other) { return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height); }
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
