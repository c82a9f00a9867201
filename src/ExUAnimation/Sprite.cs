/*
 * A positioned, oriented drawable that owns its own AnimationManager, with the constructor's
 * animation at index 0, and forwards drawing, hit tests and start or stop to whichever animation
 * is current.
 */
using System;
using System.Drawing;
using Microsoft.DirectX.DirectDraw;

namespace ExUAnimation
{
	/// <summary>
	/// Summary description for Sprite.
	/// </summary>
	public class Sprite
	{
        private AnimationManager _animMng;
		private bool _visible; //draw or not
        private Point _position;
        private int _orientation; //angle
		private Size _hotSpot;
        private object _userData;

		public Sprite(IAnimation animation)
		{
			_animMng = new AnimationManager();
			_animMng.AddAnimation( animation);
		}
				
		public void Draw(Surface surface)
		{
			// Subtracting the hot spot moves the draw origin so the hot spot lands on Position,
			// e.g. Position (100,50) with HotSpot (16,16) draws at (84,34).
			_animMng.Draw( surface, Position - _hotSpot, Orientation);
		}

        public int AddAnimation( IAnimation animation)
        {
            return _animMng.AddAnimation( animation);
        }

        public bool HitTest( Point pos)
        {
            // The animations test against the rectangle placed by their last Draw, so a sprite
            // that has not been drawn since moving tests against its earlier or initial location.
            return _animMng.HitTest( pos);
        }

		#region Attribute
		public Boolean Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}
		public Point Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
			}
		 }
		public int Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
			}
		}
		public int CurAnimation
		{
			get
			{					
				return _animMng.GetCurAnimation();
			}
			set
			{
				_animMng.SetCurAnimation( value);
			}
		}		
		public Size HotSpot
		{
			get
			{
				return _hotSpot;
			}
			set
			{
				_hotSpot = value;
			}
		}
		public bool Run
		{
			get
			{				
                return true;
			}
			set
			{
                if( value == true)
				{
					_animMng.Start();				
				}
				else
				{
					_animMng.Stop();
				}
			}
		}
        public object UserData
        {
            get
            {
                return _userData;
            }
            set
            {
                _userData = value;
            }
        }
		#endregion Attribute
	}
}
