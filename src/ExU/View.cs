/*
 * Base view that links a document, the input manager and the main window. Subclasses override the
 * virtual hooks to disconnect, read DirectInput state and render to a DirectDraw surface; here
 * those hooks do nothing.
 */
using ExU.Input;
using ExU.Simulation;

namespace ExU
{
	public class View
	{
		/// <summary>
		/// Protected so that subclasses can cast it to the document type they display.
		/// </summary>
		protected Document _document = null;
		private InputManager _inputManager;
		private System.Windows.Forms.Control _mainWnd; 

		public View( Document document, InputManager inputManager, 
			System.Windows.Forms.Control mainWnd)
		{
			_document = document;
			_inputManager = inputManager;
			_mainWnd = mainWnd;
		}

		/// <summary>
		/// Each of these hooks does nothing here, so a subclass only overrides the ones it needs.
		/// </summary>
		public virtual void Disconnect()
		{
		}
		
		public virtual void GetDirectXInput( InputClass directXInput)
		{
		}
		
		public virtual void Render( Microsoft.DirectX.DirectDraw.Surface surface)
		{
		}

		//------------------------------------ Properties ------------------------------------

		public InputManager InputMng
		{
			get
			{
				return _inputManager;
			}
		}

		public System.Windows.Forms.Control MainWnd
		{
			get
			{
				return _mainWnd;
			}
		}
	}
}
