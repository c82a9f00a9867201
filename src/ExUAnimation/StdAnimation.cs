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

		public void SetSpeed(int speed)
		{
			_animationSpeed = speed;
		}

		public void Draw(Surface surface, Point pos, int angle)
		{
			_destRect.Location = pos;

            DrawFlags drawFlags = new DrawFlags();
            drawFlags = DrawFlags.DoNotWait;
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
