/*
 * Click handler signature; views subscribe it to InputMng.MouseClickEvent with a MouseDownMsg.
 */
namespace ExU.Input
{
	public delegate void MouseClickEventHandler(MouseDownMsg msg);
}
