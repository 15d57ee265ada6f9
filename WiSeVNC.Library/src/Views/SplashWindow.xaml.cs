/*
 * Shows a splash window with version and build labels that fades in on load and fades out before
 * closing. A button click or following the blog link both lead to FadeOut, which closes the window
 * once the fade ends.
 */
namespace WiSeVNC.Library.Views {
    using DaldaLia.Controls;
    using DaldaLia.Windows;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using WiSeVNC.Library.Properties;

    public sealed partial class SplashWindow : Window {
        /// <summary>
        /// Starts true to match the zero opacity set in the constructor, so the first FadeIn
        /// animates.
        /// </summary>
        private bool _isHidden = true;

        public SplashWindow() {
            InitializeComponent();
            this.Opacity = 0.0;
            // Makes members such as BlogLink reachable by data binding.
            this.DataContext = this;
            base.WindowStartupLocation = (base.Owner == null) ? System.Windows.WindowStartupLocation.CenterScreen : System.Windows.WindowStartupLocation.CenterOwner;
            this.lblVersion.Text = "V" + Utilities.GetVersion(typeof(SplashWindow), true);
            this.lblBuild.Text = "r" + Utilities.GetBuild(typeof(SplashWindow));
        }

        public Uri BlogLink {
            get {
                return new Uri(Strings.BlogLink);
            }
        }

        private void SplashWindow_OnLoaded(object sender, RoutedEventArgs e) {
            this.FadeIn();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e) {
            this.FadeOut();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            // Opens the link with the default browser, passing it as the browser's argument.
            Process.Start(WinOS.SystemDefaultBrowser, Strings.BlogLink);
            this.FadeOut();
        }

        private void FadeIn() {
            if (this._isHidden) {
                this._isHidden = false;
                DoubleAnimation animation = new DoubleAnimation(1.0, TimeSpan.FromMilliseconds(500.0));
                this.BeginAnimation(UIElement.OpacityProperty, animation);
            } else {
                this.Opacity = 1.0;
            }
        }

        private void FadeOut() {
            if (!this._isHidden) {
                this._isHidden = true;
                DoubleAnimation animation = new DoubleAnimation(0.0, TimeSpan.FromMilliseconds(500.0));
                // Closing waits for the fade to reach zero opacity.
                animation.Completed += delegate {
                    this.Close();
                };
                this.BeginAnimation(UIElement.OpacityProperty, animation);
            } else {
                // Reached when a fade-out already began or the window never faded in, so a second
                // request closes at once.
                base.Close();
            }
        }
    }
}
