/*
 * Plays a frame strip from a cached surface. The constructor cuts the surface into a grid of equal
 * frame rectangles, and each Draw blits the current frame and then counts down toward the next
 * one, so playback speed is measured in Draw calls.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.DirectDraw;

namespace ExUAnimation
{
   /// <summary>
	/// Summary description for StdAnimation.
	/// </summary>
	public class StdAnimation : IAnimation
	{
        private Surface _surface;
        private bool _transparent;
        
        private Rectangle _destRect;
        private Rectangle[,] _frameRects;
        
        int _animFrames;
        int _animationSpeed;
        int _curFrame;
        int _frameCount;
        bool _isRunning;

        /// <summary>
        /// The surface holds the frames side by side, one row per rotation.
        /// </summary>
        public StdAnimation(int surfaceId, int animationFrames, int rotationFrames, bool transparent)
        {
            _surface = SurfaceCache.Cache.GetSurface(surfaceId);
            _transparent = transparent;
            _animFrames = animationFrames;
            // Integer division, e.g. a 256 by 128 surface with 4 animation and 2 rotation frames
            // gives 64 by 64 frames at x = a*64, y = r*64; leftover pixels on the right or bottom
            // are never drawn.
            int width = _surface.SurfaceDescription.Width / animationFrames;
            int height = _surface.SurfaceDescription.Height / rotationFrames;
            _destRect = new Rectangle(0, 0, width, height);
            _frameRects = new Rectangle[animationFrames, rotationFrames];
            for (int a = 0; a < animationFrames; a++)
            {
                for (int r = 0; r < rotationFrames; r++)
                {
                    _frameRects[a, r] = new Rectangle(a * width, r * height, width, height);
                }
            }
        }

		public void SetSpeed(int speed)
		{
			_animationSpeed = speed;
		}

		public void Draw(Surface surface, Point pos, int angle)
		{
			_destRect.Location = pos;

            DrawFlags drawFlags = DrawFlags.DoNotWait;
			if( _transparent)
			{				
				drawFlags |= DrawFlags.KeySource;
			}

            surface.Draw(_destRect, _surface, _frameRects[_curFrame, 0], drawFlags);
				
			CalculateNextFrame();
		}

        public bool HitTest(Point pos)
        {
            return _destRect.Contains(pos);
        }

        public Size GetSize()
		{
			return _destRect.Size;
		}
		
		public void Start()
		{
			_isRunning = true;
			// The countdown restarts from the current speed but the frame does not, so Start
			// resumes where Stop left off; Reset returns to frame 0.
			_frameCount  = _animationSpeed;
		}
		public void Stop()
		{
			_isRunning = false;
		}

		public void Reset()
		{
			Stop();
			_curFrame = 0;
		}

		public Surface GetSurface()
		{
			return _surface;
		}

        private void CalculateNextFrame()
        {
            if (_isRunning)
            {
                _frameCount--;
                // With speed 3, a Start followed by three Draws advances one frame on the third; a
                // speed of 0 or less advances every Draw, and the modulo wraps the last frame back
                // to 0.
                if (_frameCount <= 0)
                {
                    //draw next frame
                    _curFrame = (_curFrame + 1) % _animFrames;
                    _frameCount = _animationSpeed;
                }
            }
        }
	}
}
