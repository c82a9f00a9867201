/*
 * Stand-in for Managed DirectX DirectDraw, which is Windows-only native code. Only the members that
 * ExU calls are here. A Surface is a System.Drawing bitmap that really is drawn on; a primary
 * surface whose Clipper has a Window shows what is drawn onto it in that control, painting on the
 * control's UI thread. The font handle is accepted, but text is drawn in one fixed font, since
 * Font.FromHfont fails under Mono. A source colour key (KeySource) leaves black pixels out.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectDraw
{
	public enum CooperativeLevelFlags
	{
		Normal = 8
	}

	[Flags]
	public enum DrawFlags
	{
		KeySource = 0x00008000,
		Wait = 0x01000000,
		DoNotWait = 0x08000000
	}

	public class Device
	{
		public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags)
		{
		}
	}

	public class SurfaceCaps
	{
		public bool PrimarySurface;
		public bool OffScreenPlain;
	}

	public class SurfaceDescription
	{
		public SurfaceCaps SurfaceCaps = new SurfaceCaps();
		public int Width;
		public int Height;
	}

	public class Clipper
	{
		public Clipper(Device device)
		{
		}

		public Control Window;
	}

	public class Surface
	{
		private static readonly Font s_font = new Font(FontFamily.GenericSansSerif, 9);

		private Bitmap _bitmap;
		private SurfaceDescription _description;
		private Rectangle _screenRect;
		private bool _paintPending;

		public Color ForeColor = Color.White;
		public Color FillColor = Color.Black;
		public IntPtr FontHandle;
		public Clipper Clipper;

		public Surface(SurfaceDescription description, Device device)
		{
			_description = description;
			if (!description.SurfaceCaps.PrimarySurface)
			{
				_bitmap = new Bitmap(description.Width, description.Height);
			}
		}

		public Surface(Bitmap bitmap, SurfaceDescription description, Device device)
		{
			_bitmap = new Bitmap(bitmap);
			_description = description;
			description.Width = bitmap.Width;
			description.Height = bitmap.Height;
		}

		public SurfaceDescription SurfaceDescription
		{
			get { return _description; }
		}

		public void ColorFill(Color color)
		{
			using (Graphics g = Graphics.FromImage(_bitmap))
			{
				g.Clear(color);
			}
		}

		public void DrawText(int x, int y, string text, bool eraseBackground)
		{
			using (Graphics g = Graphics.FromImage(_bitmap))
			using (Brush brush = new SolidBrush(ForeColor))
			{
				g.DrawString(text, s_font, brush, x, y);
			}
		}

		public void DrawCircle(int x, int y, int radius)
		{
			using (Graphics g = Graphics.FromImage(_bitmap))
			using (Brush brush = new SolidBrush(FillColor))
			using (Pen pen = new Pen(ForeColor))
			{
				g.FillEllipse(brush, x - radius, y - radius, 2 * radius, 2 * radius);
				g.DrawEllipse(pen, x - radius, y - radius, 2 * radius, 2 * radius);
			}
		}

		/// <summary>
		/// The right and bottom edges lie outside the box, as with a GDI rectangle.
		/// </summary>
		public void DrawBox(int left, int top, int right, int bottom)
		{
			using (Graphics g = Graphics.FromImage(_bitmap))
			using (Pen pen = new Pen(ForeColor))
			{
				g.DrawRectangle(pen, left, top, right - left - 1, bottom - top - 1);
			}
		}

		public void Draw(Rectangle destination, Surface source, DrawFlags flags)
		{
			Draw(destination, source, new Rectangle(Point.Empty, source._bitmap.Size), flags);
		}

		/// <summary>
		/// On a primary surface the destination is in screen coordinates.
		/// </summary>
		public void Draw(Rectangle destination, Surface source, Rectangle sourceRect, DrawFlags flags)
		{
			if (_description.SurfaceCaps.PrimarySurface)
			{
				lock (this)
				{
					if (_bitmap == null || _bitmap.Size != destination.Size)
					{
						_bitmap = new Bitmap(destination.Width, destination.Height);
					}
					_screenRect = destination;
					Blit(new Rectangle(Point.Empty, destination.Size), source, sourceRect, flags);
					if (_paintPending)
					{
						return;
					}
					_paintPending = true;
				}
				Clipper.Window.BeginInvoke(new MethodInvoker(Paint));
				return;
			}
			Blit(destination, source, sourceRect, flags);
		}

		private void Blit(Rectangle destination, Surface source, Rectangle sourceRect, DrawFlags flags)
		{
			using (Graphics g = Graphics.FromImage(_bitmap))
			using (ImageAttributes attributes = new ImageAttributes())
			{
				if ((flags & DrawFlags.KeySource) != 0)
				{
					attributes.SetColorKey(Color.Black, Color.Black);
				}
				g.DrawImage(source._bitmap, destination, sourceRect.X, sourceRect.Y,
					sourceRect.Width, sourceRect.Height, GraphicsUnit.Pixel, attributes);
			}
		}

		private void Paint()
		{
			Control window = Clipper.Window;
			lock (this)
			{
				_paintPending = false;
				using (Graphics g = window.CreateGraphics())
				{
					g.DrawImage(_bitmap, window.RectangleToClient(_screenRect));
				}
			}
		}
	}
}
