// Stands in for the StuckPixel Android share plug-in: the device's share sheet, which records what
// was shared with the screen's picture for a host to read.
using System.Collections.Generic;

namespace StuckPixel
{
	public static class SPAndroidShare
	{
		public class Share
		{
			public string message;
		}

		/// <summary>
		/// What was shared, in order.
		/// </summary>
		public static List<Share> Shares = new List<Share>();

		public static void ShareScreenBytes(string subject, string message, bool flag)
		{
			Shares.Add(new Share { message = message });
		}
	}
}
