/*
 * The DirectDraw display of the draw box: the device, the primary surface clipped to the draw box
 * and an off-screen back buffer of the draw box's size. Views render into the back buffer, and
 * Present copies it onto the draw box.
 */
using System.Windows.Forms;
using Microsoft.DirectX.DirectDraw;
using ExUAnimation;

namespace ExU.Graphic
{
	public class DirectDrawDisplay
	{
		private Control _drawBox = null;
		private Device _device = null;
		private Surface _primary = null;
		private Surface _backBuffer = null;

		/// <summary>
		/// The surface cache is set up with this device, so surfaces can be loaded from here on.
		/// </summary>
		public DirectDrawDisplay( Control drawBox)
		{
			_drawBox = drawBox;
			_device = new Device();
			_device.SetCooperativeLevel( drawBox, CooperativeLevelFlags.Normal);

			SurfaceDescription primaryDesc = new SurfaceDescription();
			primaryDesc.SurfaceCaps.PrimarySurface = true;
			_primary = new Surface( primaryDesc, _device);
			Clipper clipper = new Clipper( _device);
			clipper.Window = drawBox;
			_primary.Clipper = clipper;

			SurfaceDescription backDesc = new SurfaceDescription();
			backDesc.SurfaceCaps.OffScreenPlain = true;
			backDesc.Width = drawBox.ClientSize.Width;
			backDesc.Height = drawBox.ClientSize.Height;
			_backBuffer = new Surface( backDesc, _device);

			SurfaceCache.InitSurfaceCache( _device);
		}

		public void Present()
		{
			_primary.Draw( _drawBox.RectangleToScreen( _drawBox.ClientRectangle), _backBuffer, DrawFlags.Wait);
		}

		public Surface BackBuffer
		{
			get
			{
				return _backBuffer;
			}
		}
	}
}
