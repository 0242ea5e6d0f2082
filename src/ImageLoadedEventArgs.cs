/*
 * Carries a loaded image, its width and height and a message to event handlers.
 */
using System;
using System.Windows.Forms;

namespace mpoView
{
	public class ImageLoadedEventArgs : EventArgs
	{
		public String message;
		public System.Drawing.Image img;
		public int width, height;
	}
}
