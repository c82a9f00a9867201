/*
 * Keeps an ordered list of animations and forwards each IAnimation call to the one selected as
 * current, so a sprite can switch between several animations. Most forwarding methods swallow the
 * ArgumentOutOfRangeException thrown when the list is empty or the current index no longer exists,
 * and return an empty size or a null surface instead. HitTest does not catch it, so it throws in
 * that state.
 */
using System;
using Microsoft.DirectX.DirectDraw;
using System.Drawing;

namespace ExUAnimation
{
	/// <summary>
	/// Summary description for AnimationManager.
	/// </summary>
	public class AnimationManager : IAnimation 
	{
        private System.Collections.ArrayList _animationArray = new System.Collections.ArrayList();
        private int _curAnimation = 0;

		public AnimationManager()
		{			
		}

		public int AddAnimation(IAnimation animation)
		{
			// Returns the new animation's index, which SetCurAnimation expects.
			return _animationArray.Add( animation);
		}

		public void RemoveAnimation(int index)
		{
            // Later animations shift down one index, so stored indices above it, and the current
            // index, may then point at a different animation or at none.
            _animationArray.RemoveAt( index);
		}

		public void SetCurAnimation(int index)
		{			
			// Out-of-range indices are ignored and the current animation stays as it was.
			if( index >= 0 && index < _animationArray.Count)
			{					
				_curAnimation = index;
			}
		}

		public int GetCurAnimation()
		{
			return _curAnimation;
		}

		public void SetSpeed(int speed)
		{
            try
            {
                ((IAnimation)_animationArray[_curAnimation]).SetSpeed( speed);
            }
            catch( ArgumentOutOfRangeException)
            {                
            }			
		}

        public void Draw( Surface surface, Point pos, int angle)
		{
            try
            {
                ((IAnimation)_animationArray[_curAnimation]).Draw(surface, pos, angle);
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
		}

        public bool HitTest(Point pos)
		{
			return ((IAnimation)_animationArray[_curAnimation]).HitTest(pos);			
		}

		public Size GetSize()
		{
            try
            {
                return ((IAnimation)_animationArray[_curAnimation]).GetSize();
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
            return new Size( 0, 0);
		}

		public void Start()
		{
            try
            {
                ((IAnimation)_animationArray[_curAnimation]).Start();				
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
		}

		public void Stop()
		{
            try
            {
                ((IAnimation)_animationArray[_curAnimation]).Stop();
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
		}

		public void Reset()
		{
            try
            {
                ((IAnimation)_animationArray[_curAnimation]).Reset();
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
		}

		public Surface GetSurface()
		{
            try
            {
                return ((IAnimation)_animationArray[_curAnimation]).GetSurface();
            }
            catch( ArgumentOutOfRangeException)
            {                
            }
            return null;
		}

    }
}
