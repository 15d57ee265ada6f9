using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using WiSeVNC.Agent.WcfProxy;
using Xunit;

namespace WiSeVNC.Tests.Agent
{
    /// <summary>
    /// The agent's VNC server on 127.0.0.1 under Xvfb, with a window of known pixels on the screen
    /// and the small viewer of RfbClient.
    /// </summary>
    public sealed class VncServerTests : IDisposable
    {
        private static readonly Rectangle Area = new Rectangle(5, 3, 150, 100);
        private static Form window;
        private readonly AgentContext agent = new AgentContext(new string[0]);
        private readonly int port;

        public VncServerTests()
        {
            TestEnvironment.Prepare();
            global::DaldaLia.Windows.Log.Source = "WiSeVNC.Tests";
            ShowWindow();
            agent.GetMasterDataSession().Disconnect();
            ServerData settings = agent.GetMasterDataSession().GetServerData();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            settings.Port = (ushort)port;
            settings.IsEnabled = true;
            settings.EncodingTypes = new ObservableCollection<EncodingType> { EncodingType.ZRLE, EncodingType.Hextile, EncodingType.RRE, EncodingType.CoRRE };
            SecurityData security = agent.GetMasterDataSession().GetSecurityData();
            security.SecurityTypes = new ObservableCollection<SecurityType> { SecurityType.None, SecurityType.Basic };
            security.AuthBasicPassword = new global::DaldaLia.Security.SecureString { String = "s3cret" };
            agent.GetVncServer().Start();
        }

        public void Dispose()
        {
            agent.Dispose();
        }

        [Fact]
        public void HandshakeOffersNoneAndVncAuthenticationAndRefusesAWrongPassword()
        {
            using (RfbClient viewer = new RfbClient(port))
            {
                Assert.Null(viewer.Connect(1));
                Rectangle screen = SystemInformation.VirtualScreen;
                Assert.Equal(new[] { screen.Width, screen.Height }, new[] { viewer.Width, viewer.Height });
                Assert.Equal(new byte[] { 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0 }, viewer.ServerFormat.Take(13));
            }
            using (RfbClient viewer = new RfbClient(port))
            {
                Assert.Null(viewer.Connect(2, "s3cret"));
            }
            using (RfbClient viewer = new RfbClient(port))
            {
                // Refused; its reason is a Strings text, whose resources are hidden: none is sent.
                Assert.Equal("", viewer.Connect(2, "wrong"));
            }
        }

        [Fact]
        public void TheSharingRuleRefusesANewViewerOrDisconnectsTheOthers()
        {
            ServerData settings = agent.GetMasterDataSession().GetServerData();
            settings.SharingRule = SharingRule.RefuseNew;
            using (RfbClient first = new RfbClient(port))
            using (RfbClient second = new RfbClient(port))
            {
                Assert.Null(first.Connect(1));
                Assert.ThrowsAny<System.IO.IOException>(() => second.Connect(1));
            }
            settings.SharingRule = SharingRule.DisconnectExisting;
            using (RfbClient first = new RfbClient(port))
            using (RfbClient second = new RfbClient(port))
            {
                Assert.Null(first.Connect(1));
                Assert.Null(second.Connect(1));
                Assert.ThrowsAny<System.IO.IOException>(() => first.Read(1));
            }
        }

        [Fact]
        public void FullUpdatesInEveryEncodingAndFormatShowTheScreen()
        {
            int[] screen = Capture();
            Assert.True(screen.Distinct().Count() > 100, "the window is on the screen");
            using (RfbClient viewer = new RfbClient(port))
            {
                Assert.Null(viewer.Connect(1));
                // The server's format, the same with blue first, then 16 and 8 bits.
                foreach (int[] format in new[] { new[] { 32, 16, 8, 0 }, new[] { 32, 0, 8, 16 }, new[] { 16, 11, 5, 0 }, new[] { 8, 0, 3, 6 } })
                {
                    int bpp = format[0];
                    int[] maxes = bpp == 32 ? new[] { 255, 255, 255 } : bpp == 16 ? new[] { 31, 63, 31 } : new[] { 7, 7, 3 };
                    int[] shifts = format.Skip(1).ToArray();
                    viewer.SetPixelFormat(bpp, bpp == 32 ? 24 : bpp, maxes, shifts);
                    foreach (int encoding in new[] { 0, 2, 4, 5, 16 })
                    {
                        viewer.SetEncodings(encoding);
                        viewer.Request(false, Area.X, Area.Y, Area.Width, Area.Height);
                        RfbClient.Rect[] rects = viewer.ReadUpdate().ToArray();
                        Assert.Equal(encoding == 4 ? 1 : rects.Length, rects.Count(r => r.Encoding == encoding));
                        int[] shown = Compose(rects);
                        for (int i = 0; i < screen.Length; i++)
                        {
                            for (int c = 0; c < 3; c++)
                            {
                                // Each colour is within one step of the screen's (exact at 32 bits).
                                double expected = ((screen[i] >> (16 - 8 * c)) & 255) * maxes[c] / 255.0;
                                Assert.True(Math.Abs(((shown[i] >> shifts[c]) & maxes[c]) - expected) < 1, "bpp " + bpp + " encoding " + encoding + " pixel " + i);
                            }
                        }
                    }
                }
            }
        }

        [Fact]
        public void PseudoEncodingsAreSentAndAnEncodingIsUsedOnlyWhileAllowed()
        {
            agent.GetMasterDataSession().GetServerData().EncodingTypes.Remove(EncodingType.ZRLE);
            agent.GetMasterDataSession().GetServerData().SimulateCursor = true;
            using (RfbClient viewer = new RfbClient(port))
            {
                Assert.Null(viewer.Connect(1));
                viewer.SetEncodings(16, 5, -223, -239, -501);
                viewer.Request(false, Area.X, Area.Y, Area.Width, Area.Height);
                var rects = viewer.ReadUpdate();
                Assert.Equal(new[] { -223, -239, 5 }, rects.Select(r => r.Encoding));
                Assert.Equal(new[] { viewer.Width, viewer.Height }, new[] { rects[0].W, rects[0].H });
                Assert.Equal(SystemInformation.CursorSize, new Size(rects[1].W, rects[1].H));
                Assert.Contains(rects[1].Mask, b => b != 0);
                // ZRLE allowed again: the viewer is told (UpdateEncodings: ZRLE, enabled), then it is used.
                agent.GetMasterDataSession().GetServerData().EncodingTypes.Add(EncodingType.ZRLE);
                viewer.Request(false, Area.X, Area.Y, Area.Width, Area.Height);
                rects = viewer.ReadUpdate().Where(r => r.Encoding != -239).ToList();
                Assert.Equal(new[] { -501, 16 }, rects.Select(r => r.Encoding));
                Assert.Equal(new[] { 16, 1 }, rects[0].Pixels);
            }
        }

        [Fact]
        public void AnIncrementalUpdateCopiesWhatMovedAndSendsWhatItUncovered()
        {
            agent.GetMasterDataSession().GetServerData().EncodingTypes.Add(EncodingType.CopyRect);
            int[] before = Capture();
            using (RfbClient viewer = new RfbClient(port))
            {
                Assert.Null(viewer.Connect(1));
                viewer.SetEncodings(1, 0);
                viewer.Request(false, 0, 0, 300, 200);
                viewer.ReadUpdate();
                viewer.Request(true, 0, 0, 300, 200);
                try
                {
                    window.Invoke(new Action(() => window.Top = 20));
                    RfbClient.Rect copy = viewer.ReadUpdate().Single();
                    Assert.Equal(new[] { 1, 0, 20, 200, 120, 0, 0 }, new[] { copy.Encoding, copy.X, copy.Y, copy.W, copy.H }.Concat(copy.Pixels));
                    RfbClient.Rect uncovered = viewer.ReadUpdate().Single();
                    Assert.Equal(new[] { 0, 0, 0, 200, 20 }, new[] { uncovered.Encoding, uncovered.X, uncovered.Y, uncovered.W, uncovered.H });
                }
                finally
                {
                    window.Invoke(new Action(() => window.Top = 0));
                    SpinWait.SpinUntil(() => Capture().SequenceEqual(before), 10000);
                }
            }
        }

        /// <summary>
        /// The pixel rectangles of an update laid out over Area.
        /// </summary>
        private static int[] Compose(RfbClient.Rect[] rects)
        {
            int[] shown = new int[Area.Width * Area.Height];
            foreach (RfbClient.Rect r in rects.Where(r => r.Encoding >= 0))
            {
                for (int i = 0; i < r.W * r.H; i++)
                {
                    shown[(r.Y - Area.Y + i / r.W) * Area.Width + r.X - Area.X + i % r.W] = r.Pixels[i];
                }
            }
            return shown;
        }

        private static int[] Capture()
        {
            using (Bitmap image = new Bitmap(Area.Width, Area.Height))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.CopyFromScreen(Area.Location, Point.Empty, Area.Size);
                }
                return Enumerable.Range(0, Area.Width * Area.Height).Select(i => image.GetPixel(i % Area.Width, i / Area.Width).ToArgb() & 0xFFFFFF).ToArray();
            }
        }

        /// <summary>
        /// Shows once a borderless window at the screen's corner: blocks of the eight pure colours,
        /// a many-coloured gradient and single dots.
        /// </summary>
        private static void ShowWindow()
        {
            if (window != null) return;
            Bitmap image = new Bitmap(200, 120);
            Color[] colours = { Color.Black, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.White };
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    Color colour = x >= 100 && y < 60 ? Color.FromArgb(x * 2 - 200, y * 4, (x + y) & 255)
                        : (x * 7 + y * 3) % 97 == 0 ? colours[(x + y) % 8] : colours[(x / 10 + y / 7) % 8];
                    image.SetPixel(x, y, colour);
                }
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                window = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Location = Point.Empty, Size = image.Size, BackgroundImage = image };
                window.Shown += (sender, e) => shown.Set();
                Application.Run(window);
            });
            thread.IsBackground = true;
            thread.Start();
            shown.WaitOne(10000);
            SpinWait.SpinUntil(() => Capture().Distinct().Count() > 100, 10000);
        }
    }
}
