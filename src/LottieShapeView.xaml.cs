/*
 * Hosts a browser page that plays a Lottie animation for one shape and drives it through script
 * calls. Loading the control, or a new AnimationFile, rebuilds the browser; when the page reports
 * "loaded" the file is loaded into it and any play request that arrived earlier runs. Play and
 * stop messages are sent for all shapes and filtered here by ShapeId; a play keeps its callback in
 * completeCallBack until the page reports "finish" or a stop clears it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CefSharpWeb;

namespace DalviTra
{
    /// <summary>
    /// LottieShapeView.xaml 的交互逻辑
    /// </summary>
    public partial class LottieShapeView : UserControl
    {
        /// <summary>
        /// Any change to the file rebuilds the browser through the Loaded handler, which builds
        /// nothing while the control is not loaded.
        /// </summary>
        public static readonly DependencyProperty AnimationFileProperty = DependencyProperty.Register("AnimationFile", typeof(string), typeof(LottieShapeView),
            new PropertyMetadata("", delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                (d as LottieShapeView).LottieShapeView_Loaded(null, null);
            }));

        public static readonly DependencyProperty ShapeIdProperty = DependencyProperty.Register("ShapeId", typeof(int), typeof(LottieShapeView));

        public string AnimationFile
        {
            get { return (string)GetValue(AnimationFileProperty); }
            set { SetValue(AnimationFileProperty, value); }
        }

        public int ShapeId
        {
            get { return (int)GetValue(ShapeIdProperty); }
            set { SetValue(ShapeIdProperty, value); }
        }

        private CefBrowser browser = null;
        private bool ifBrowserLoaded = false;
        /// <summary>
        /// A queued play: it runs at once if the page is loaded, otherwise when the page next
        /// reports "loaded".
        /// </summary>
        private Action PlayAnimationAfterLoaded;
        private Action<object> completeCallBack;

        /// <summary>
        /// Identifier of the current play, so a stop that names a play ends only that one.
        /// </summary>
        private string playAction = string.Empty;
        private string webUrl = ("file://" + System.Windows.Forms.Application.StartupPath + "/Resource/web/lottieshape/index.html").Replace('\\', '/');
        /// <summary>
        /// Loop flag last loaded into the page, "true" or "false"; empty forces a reload with the
        /// flag on the next play.
        /// </summary>
        private string loop = string.Empty;

        public LottieShapeView()
        {
            InitializeComponent();
            this.Loaded += LottieShapeView_Loaded;
            this.Unloaded += LottieShapeView_Unloaded;
            MessengerHelper.Register(this, PrepareEvents.PlayAnimation, new Action<MsgBase>(PlayLottieAnimation));
            MessengerHelper.Register(this, PrepareEvents.StopAnimation, new Action<MsgBase>(StopLottieAnimation));
        }

        private void LottieShapeView_Loaded(object sender, RoutedEventArgs e)
        {
            ifBrowserLoaded = false;
            PlayAnimationAfterLoaded = null;
            // The finish callback hands the page's completion to whoever started the play, at most
            // once.
            GetBrowser(() =>
            {
                if (completeCallBack != null)
                {
                    completeCallBack?.Invoke(null);
                    completeCallBack = null;
                }
            });
        }

        private void LottieShapeView_Unloaded(object sender, RoutedEventArgs e)
        {
            ifBrowserLoaded = false;
            PlayAnimationAfterLoaded = null;
            if (browser != null)
            {
                browser.Dispose();
                browser = null;
                // The host panel is cleared only when a browser existed.
                WebBack.Children.Clear();
            }
        }

        private void PlayLottieAnimation(MsgBase msg)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
             {
                 // Message data is {shape id, loop count, play id} and the tag holds the speed; a
                 // loop count of -1 gives "true", any other count gives "false".
                 int shapeId = (int)(msg.data as object[])[0];
                 string newloop = ((int)(msg.data as object[])[1] == -1).ToString().ToLower();
                 string speed = msg.tag as string;

                 if (ShapeId == shapeId && browser != null)
                 {
                     PlayAnimationAfterLoaded = () =>
                     {
                         // A play still waiting for completion is stopped first, so its callback
                         // is replaced without ever being invoked.
                         if (completeCallBack != null)
                         {
                             browser.ExecuteJavaScriptAsync("StopPlay()", "about:blank", 1);
                             playAction = string.Empty;
                         }

                         completeCallBack = msg.callBack;

                         // The file is reloaded only when the loop flag differs, since the flag is
                         // passed with Load.
                         if (loop != newloop)
                         {
                             loop = newloop;
                             browser.ExecuteJavaScriptAsync("Load(\"" + AnimationFile + "\"," + loop + ")", "about:blank", 1);
                         }

                         browser.ExecuteJavaScriptAsync("StartPlay(\"" + speed + "\")", "about:blank", 1);
                         playAction = (msg.data as object[])[2].ToString();
                     };
                     if (ifBrowserLoaded)
                     {
                         PlayAnimationAfterLoaded?.Invoke();
                         PlayAnimationAfterLoaded = null;
                     }
                 }
             }));
        }

        private void StopLottieAnimation(MsgBase msg)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                // Two forms: {shape id, play id} stops only that play, while a bare shape id stops
                // whatever is playing.
                if (msg.data is object[])
                {
                    if (ShapeId == (int)(msg.data as object[])[0] && browser != null && playAction == (msg.data as object[])[1].ToString())
                    {
                        browser.ExecuteJavaScriptAsync("StopPlay()", "about:blank", 1);
                        completeCallBack = null;
                    }
                }
                else
                {
                    if (ShapeId == (int)msg.data && browser != null)
                    {
                        browser.ExecuteJavaScriptAsync("StopPlay()", "about:blank", 1);
                        completeCallBack = null;
                    }
                }
            }));
        }

        public void GetBrowser(Action finished = null)
        {
            ifBrowserLoaded = false;
            // Nothing is built until the control is loaded; the old browser is disposed before a
            // new one takes its place in the host panel.
            if (this.IsLoaded)
            {
                WebBack.Children.Clear();
                if (browser != null)
                {
                    browser.Dispose();
                    browser = null;
                }
                browser = WebBrowserHelper.CreateBrowser(webUrl, true, (str, obj) =>
                {
                    if (str == "loaded")
                    {
                        // With no file the page is never marked loaded, so queued plays keep
                        // waiting.
                        if (!string.IsNullOrEmpty(AnimationFile))
                        {
                            ifBrowserLoaded = true;
                            browser.ExecuteJavaScriptAsync("Load(\"" + AnimationFile + "\")", "about:blank", 1);
                            // The page now holds the file without the loop mode, so the next play
                            // loads it again with its own.
                            loop = string.Empty;
                            PlayAnimationAfterLoaded?.Invoke();
                            PlayAnimationAfterLoaded = null;
                            return;
                        }
                    }

                    if (str == "finish")
                    {
                        finished?.Invoke();
                    }
                });
                if (browser != null)
                    WebBack.Children.Add(browser);
            }
        }
    }
}
