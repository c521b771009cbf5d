/*
 * Holds the browser request state shared between the game and its host; all flags start false and
 * uri starts null.
 */
using System;

namespace FCArcade
{
   public class WebBrowserInfo
    {
       public bool needOpen;
       public bool isShowen;
       public bool usingIEBrowser;
       public bool usingWebBrowser;
       public Uri uri;
       public bool navigating;
       public bool failedLastTime;

       public WebBrowserInfo()
       {
           needOpen = false;
           isShowen = false;
           usingIEBrowser = false;
           usingWebBrowser = false;
           uri = null;
           navigating = false;
           failedLastTime = false;
       }

       /// <summary>
       /// Marks a request and a navigation as pending for newUri, leaving isShowen and
       /// failedLastTime unchanged.
       /// </summary>
       public void openUri(Uri newUri, bool usingIE)
       {
           needOpen = true;
           uri = null;
           uri = newUri;
           usingIEBrowser = usingIE;
           navigating = true;
       }
    }
}
