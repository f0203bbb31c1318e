// Stand-in for the editor's Chromium wrapper CefSharpWeb, a renderer that is not rebuilt here: the
// browser element shows nothing and runs no script. The real wrapper binds an object to the page as
// `webHost`; the page's `webHost.callBack(name, data)` reaches the callback given to CreateBrowser.
using System;
using System.Windows.Controls;

namespace CefSharpWeb
{
    public class CefBrowser : UserControl, IDisposable
    {
        public void ExecuteJavaScriptAsync(string script, string scriptUrl, int startLine)
        {
        }

        public void Dispose()
        {
        }
    }

    public static class WebBrowserHelper
    {
        public static CefBrowser CreateBrowser(string url, bool flag, Action<string, object> callBack)
        {
            return new CefBrowser();
        }
    }
}
