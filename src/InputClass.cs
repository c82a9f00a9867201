/*
 * Wraps DirectInput keyboard and mouse devices for one window. It reports whether the left mouse
 * button is down and where the mouse is, and reads the keyboard state. When a read fails with an
 * InputException, it blocks and re-acquires the device before returning.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;

public class InputClass
{

	private Control owner = null;
	private Device _localKeyboardDevice = null;
	private Device _localMouseDevice = null;

	/// <summary>
	/// Both devices are set to foreground and non-exclusive, so input is only delivered while the
	/// owner window is active and other applications can still use the devices.
	/// </summary>
	public InputClass(Control owner)
	{
		this.owner = owner;

		//Setup keyboard device
		_localKeyboardDevice = new Device(SystemGuid.Keyboard);

		//Set keyboard coop level
		_localKeyboardDevice.SetDataFormat(DeviceDataFormat.Keyboard);
		_localKeyboardDevice.SetCooperativeLevel(
			owner, 
			CooperativeLevelFlags.Foreground | 
			CooperativeLevelFlags.NonExclusive);

		//**********************************************************************

		//Setup mouse device
		_localMouseDevice = new Device(SystemGuid.Mouse);
		
		//Set mouse coop level
		_localMouseDevice.SetDataFormat(DeviceDataFormat.Mouse);
		_localMouseDevice.SetCooperativeLevel(
			owner, 
			CooperativeLevelFlags.Foreground |
			CooperativeLevelFlags.NonExclusive);

	}


	/// <summary>
	/// Only button 0, the left button, is checked. The high bit 0x80 of its byte is set while the
	/// button is held. When it is pressed, pos receives the mouse state's X and Y and the method
	/// returns true.
	/// </summary>
	public bool IsMouseButtonPressed(Mouse mouseBtn, ref Point pos)
	{
		try
		{
			MouseState mState = _localMouseDevice.CurrentMouseState;

			byte[]	buttonData = mState.GetMouseButtons();

			//[0] is left button
			if( (buttonData[0]&0x80) > 0)
			{
				pos.X = mState.X;
				pos.Y = mState.Y;
				return true;
			}
		}
		catch(InputException)
		{
			// A failed read re-acquires the mouse and then reports no press for this poll.
			HandleInputExceptions(_localMouseDevice);
		}
		return false;
	}


	/// <summary>
	/// Reads the keyboard state and re-acquires the keyboard if the read fails. In every case it
	/// returns Point(0,0).
	/// </summary>
	public Point GetInputState()
	{
		KeyboardState kState = null;
		Point retVal = new Point(0);

		try
		{
			//Get current device state
			kState = _localKeyboardDevice.GetCurrentKeyboardState();
		}
		catch(InputException)
		{
			HandleInputExceptions(_localKeyboardDevice);
		}
	
		if( kState == null)
			return retVal;

		return retVal;

	}


	/// <summary>
	/// Loops until Acquire succeeds, pumping window messages between tries. Lost-device and
	/// priority errors are retried, so the call blocks while another application holds the device.
	/// Any other exception ends the loop by propagating.
	/// </summary>
	private void HandleInputExceptions(Device device)
	{
		//If device not acquired or focus was lost
		while(true)
		{
			//Pump windows messages
			Application.DoEvents();
			try
			{
				device.Acquire();
			}
			//Ignore device lost
			catch(InputLostException){continue;}
			catch(OtherApplicationHasPriorityException){continue;}
			//Done
			break;
		}
	}
}
