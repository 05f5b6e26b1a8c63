// Stand-in for Unity's Camera (orthographic mapping between screen pixels and world units), Screen and Handheld.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary> The active camera tagged "MainCamera" or named "Main Camera". </summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Active<Camera>()) if (c.tag == "MainCamera" || c.name == "Main Camera") return c;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
        }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    /// <summary> There is no movie: playing one returns at once. </summary>
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => true;
    }
}
