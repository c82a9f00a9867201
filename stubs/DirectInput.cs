/*
 * Stand-in for Managed DirectX DirectInput, which is Windows-only native code. Only the members
 * that ExU calls are here. The mouse device reads the WinForms cursor position and buttons; the
 * keyboard state holds nothing. A device must be acquired before its state is read.
 */
using System;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	public static class SystemGuid
	{
		public static readonly Guid Mouse = new Guid("6F1D2B60-D5A0-11CF-BFC7-444553540000");
		public static readonly Guid Keyboard = new Guid("6F1D2B61-D5A0-11CF-BFC7-444553540000");
	}

	public enum DeviceDataFormat
	{
		Keyboard,
		Mouse
	}

	[Flags]
	public enum CooperativeLevelFlags
	{
		Exclusive = 1,
		NonExclusive = 2,
		Foreground = 4,
		Background = 8
	}

	public enum Mouse
	{
		Button0,
		Button1,
		Button2
	}

	public class InputException : Exception
	{
	}

	public class InputLostException : InputException
	{
	}

	public class OtherApplicationHasPriorityException : InputException
	{
	}

	public class KeyboardState
	{
	}

	public struct MouseState
	{
		private byte[] _buttons;

		public int X;
		public int Y;

		public MouseState(int x, int y, MouseButtons buttons)
		{
			X = x;
			Y = y;
			_buttons = new byte[8];
			_buttons[0] = (byte)((buttons & MouseButtons.Left) != 0 ? 0x80 : 0);
			_buttons[1] = (byte)((buttons & MouseButtons.Right) != 0 ? 0x80 : 0);
			_buttons[2] = (byte)((buttons & MouseButtons.Middle) != 0 ? 0x80 : 0);
		}

		public byte[] GetMouseButtons()
		{
			return _buttons;
		}
	}

	public class Device
	{
		private bool _acquired;

		public Device(Guid deviceGuid)
		{
		}

		public void SetDataFormat(DeviceDataFormat format)
		{
		}

		public void SetCooperativeLevel(Control owner, CooperativeLevelFlags flags)
		{
		}

		public void Acquire()
		{
			_acquired = true;
		}

		public MouseState CurrentMouseState
		{
			get
			{
				if (!_acquired)
				{
					throw new InputException();
				}
				return new MouseState(Control.MousePosition.X, Control.MousePosition.Y, Control.MouseButtons);
			}
		}

		public KeyboardState GetCurrentKeyboardState()
		{
			if (!_acquired)
			{
				throw new InputException();
			}
			return new KeyboardState();
		}
	}
}
