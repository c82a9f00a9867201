/*
 * Draws the document's current planet as a list of its buildings on a DirectDraw surface, and
 * passes build-queue requests from the input manager on to that planet. The constructor fixes the
 * planet, subscribes to the input event and makes the GDI font handle that Render sets on the
 * surface; Disconnect removes the subscription.
 */
using ExU.Input;
using ExU.Simulation;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.DirectDraw;



namespace ExU
{
    public class PlanetView : View
    {
        private AddToBuildQueueEventHandler _addToBuildQueueHandler = null;

        private Planet _planet = null;
        private Font _font = null;
        private System.IntPtr _fontHandle;

        public PlanetView(Document document, InputManager inputManager, Control mainWnd)
            : base(document, inputManager, mainWnd)
        {
            // The planet is read once here, so a later change of the document's current planet
            // does not reach this view.
            _planet = GetDocument().CurrentPlanet;

            _addToBuildQueueHandler = new AddToBuildQueueEventHandler(AddToBuidQueueHandler);
            InputMng.AddToBuildQueueEvent += _addToBuildQueueHandler;

            _font = new Font("Arial", 14.0f);
            _fontHandle = _font.ToHfont();
        }

        public Universe GetDocument()
        {
            return (Universe)_document;
        }

        public override void Disconnect()
        {
            _font = null;
            InputMng.AddToBuildQueueEvent -= _addToBuildQueueHandler;
        }

        public override void Render(Surface surface)
        {
            surface.ColorFill(System.Drawing.Color.SaddleBrown);
            surface.ForeColor = Color.Black;
            surface.FontHandle = _fontHandle;

            // Rows start at y 50 and step down 30 pixels, so the third building is drawn at y 110.
            int top = 50;
            for (int i = 0; i < _planet.Buidings.Count; i++)
            {
                surface.DrawText(20, top, _planet.Buidings[i].ToString(), false);
                top += 30;
            }
        }

        private void AddToBuidQueueHandler(ExU.Input.AddToBuildQueueMsg msg)
        {
            _planet.AddToProductionQueue(msg.Technology);
        }
    }
}
