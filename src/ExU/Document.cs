/*
 * Empty base class that Universe derives from and that View keeps as its document.
 */
namespace ExU
{
	public class Document
	{
		public Document()
		{
		}
	}
}
