/*
 * Draws a whole cached surface as a single unchanging frame; the timing methods of IAnimation do
 * nothing here.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.DirectDraw;

namespace ExUAnimation
{
    /// <summary>
    /// Summary description for StaticAnimation.
    /// </summary>
    public class StaticAnimation : IAnimation
    {
        private Surface _surface;
        private Rectangle _destRect;
        private bool _transparent;

        public StaticAnimation(int surfaceId)
            : this(surfaceId, false)
        {
        }

        public StaticAnimation(int surfaceId, bool transparent)
        {
            _surface = SurfaceCache.Cache.GetSurface(surfaceId);
            // The destination size is fixed to the surface size; only its location changes, in
            // Draw, which also sets the area HitTest checks.
            _destRect = new Rectangle(0, 0, _surface.SurfaceDescription.Width, _surface.SurfaceDescription.Height);
            _transparent = transparent;
        }

        public void Draw(Surface surface, Point pos, int angle)
        {
            _destRect.Location = pos;
            // DoNotWait asks DirectDraw not to wait for the blitter, and KeySource adds color-key
            // transparency taken from the source surface.
            DrawFlags drawFlags = DrawFlags.DoNotWait;
            if (_transparent)
            {
                drawFlags |= DrawFlags.KeySource;
            }
            surface.Draw(_destRect, _surface, drawFlags);
        }

        public bool HitTest(Point pos)
        {
            return _destRect.Contains(pos);
        }

        public Size GetSize()
        {
            return _destRect.Size;
        }

        public Surface GetSurface()
        {
            return _surface;
        }

        public void SetSpeed(int speed)
        {
        }
        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
