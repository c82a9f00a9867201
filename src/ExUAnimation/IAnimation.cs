/*
 * Contract for sprite animations: drawing at a position and angle, hit testing, sizing, playback
 * control and surface access.
 */
using System.Drawing;
using DDraw = Microsoft.DirectX.DirectDraw;

namespace ExUAnimation
{
	public interface IAnimation
	{
		void SetSpeed(int speed);
		void Draw(DDraw.Surface surface, Point pos, int angle);
		bool HitTest(Point pos);
		Size GetSize();
		void Start();
		void Stop();
		void Reset();
		DDraw.Surface GetSurface();
	}
}
