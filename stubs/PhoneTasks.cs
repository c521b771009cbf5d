// Stand-in for the Windows Phone launchers (Microsoft.Phone.Tasks, part of the Windows Phone SDK):
// a desktop has no phone browser or marketplace to hand over to, so Show() returns at once.
using System;

namespace Microsoft.Phone.Tasks
{
	public class WebBrowserTask
	{
		public Uri Uri { get; set; }

		public string URL { get; set; }

		public void Show()
		{
		}
	}

	public enum MarketplaceContentType
	{
		Applications
	}

	// Nothing is bought.
	public class MarketplaceDetailTask
	{
		public MarketplaceContentType ContentType { get; set; }

		public void Show()
		{
		}
	}
}
