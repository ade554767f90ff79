/*
 * Shows the map as a web page in a browser control, built from the embedded MapPage.html template
 * with the centre, zoom, lock state and loggers filled in. The form and page talk both ways:
 * CallPage runs page functions through InvokeScript, and the page calls public methods such as
 * OnMapMoved on this form, which is the browser's ObjectForScripting. Latitude and longitude are
 * turned into page pixels and back through the page's LatLngToPoint and PointToLatLng functions,
 * which is how the screen places used by the image map are kept in step. The page text is rebuilt
 * on each refresh but handed to the browser only when it has changed.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using Valmebex.CommonStuff;

namespace Valmebex.Mapping
{
    /// <summary>
    /// The map shown on a web map page (MapPage.html) in a browser control. The page calls back
    /// through ObjectForScripting: OnMarkerEvent and OnMapMoved.
    /// </summary>
    [ComVisible(true)]
    public class WebBrowserMapForm : MapForm
    {
        /// <summary>
        /// Host pinged only to decide whether to show the no-network message.
        /// </summary>
        private const string m_MapServer = "maps.googleapis.com";
        private string m_ProxyServer;
        private ValmebexWebBrowser m_WebBrowser = new ValmebexWebBrowser();
        /// <summary>
        /// Last text given to the browser; null at first, so the first RefreshPage always loads the
        /// page.
        /// </summary>
        private string m_PageText = null;

        public WebBrowserMapForm(IHostBI objHost, DataBase dataBase, IPlugBI plugIn, PWObject pwObject, string proxyServer)
            : base(objHost, dataBase, plugIn, pwObject, proxyServer)
        {
            m_ProxyServer = proxyServer;
            m_WebBrowser.Dock = DockStyle.Fill;
            // ObjectForScripting needs a COM-visible object, which is why the class carries
            // ComVisible(true).
            m_WebBrowser.ObjectForScripting = this;
            // Fires after each load, including every change of DocumentText, so the map element is
            // found and sized again each time.
            m_WebBrowser.DocumentCompleted += (sender, e) =>
            {
                m_MapHtmlElement = m_WebBrowser.Document.GetElementById("map");
                SetMapLocationAndSize();
            };
            splitContainer1.Panel1.Controls.Add(m_WebBrowser);
        }

        public override void Show(IHostBI objHost, DataBase dataBase, IPlugBI objPlugInBrowser, PWObject pwObject)
        {
            if (m_ProxyServer != "")
            {
                SetIEProxySettings(m_ProxyServer);
            }
            base.Show(objHost, dataBase, objPlugInBrowser, pwObject);
            // A failed check only brings up the message here; this method does not close the form.
            if (!IsMapServerReachable())
            {
                ResourceManager rm = new ResourceManager("Valmebex.Mapping.Language", typeof(MapForm).Assembly);
                ShowNoNetworkFoundError(rm.GetString("srNoNetworkMessage"));
            }
        }

        private static bool IsMapServerReachable()
        {
            try
            {
                // Waits up to 3000 ms; any exception, such as a failed name lookup, counts as
                // unreachable.
                return new Ping().Send(m_MapServer, 3000).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Number(double value)
        {
            // Invariant culture keeps '.' as the decimal mark, so 52.5 stays "52.5" under a locale
            // that writes "52,5".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The page for the map as it is now: MapPage.html with the map's centre, zoom, lock state
        /// and loggers put in.
        /// </summary>
        private string MakePage()
        {
            StringBuilder loggers = new StringBuilder();
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                MapLoggerElement element = new MapLoggerElement(mapLogger, mapLogger.GetPWObject());
                element.CalculateLastMessageDetails();
                // Each entry is the element's text followed by latitude, the split character and
                // longitude, such as "...52.5|4.9".
                string logger = element.ToJavaScriptString() + Number(mapLogger.GetCoordinates().m_latitude) + Map.SplitCharacter() + Number(mapLogger.GetCoordinates().m_longitude);
                // Backslashes are escaped before quotes; in the other order the backslash added
                // before each quote would itself be doubled. Every entry, the last included, is
                // followed by a comma.
                loggers.Append("\"" + logger.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",");
            }
            // The template is read and filled again on every call.
            using (StreamReader reader = new StreamReader(typeof(MapForm).Assembly.GetManifestResourceStream("Valmebex.Mapping.MapPage.html")))
            {
                // %SPLIT% hands the page the separator Map uses, so the page can split each logger
                // entry the same way.
                return reader.ReadToEnd().Replace("%LATITUDE%", Number(m_Map.m_CenterLatitude)).Replace("%LONGITUDE%", Number(m_Map.m_CenterLongitude))
                    .Replace("%ZOOM%", m_Map.m_Zoom.ToString(CultureInfo.InvariantCulture)).Replace("%LOCKED%", bLoggersLocked ? "true" : "false")
                    .Replace("%SPLIT%", Map.SplitCharacter()).Replace("%LOGGERS%", loggers.ToString());
            }
        }

        /// <summary>
        /// Calls a function of the page once its document has loaded. With no document (a browser
        /// with no engine) nothing is called and the answer is null.
        /// </summary>
        private object CallPage(string function, params object[] args)
        {
            if (m_WebBrowser.Document == null)
            {
                return null;
            }
            // Application.DoEvents lets the browser finish loading, but it also lets other queued
            // UI events run inside this call.
            while (m_WebBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }
            return m_WebBrowser.Document.InvokeScript(function, args);
        }

        /// <summary>
        /// The two numbers that a page function answers, or null when it gives none.
        /// </summary>
        private double[] CallPageForPair(string function, double first, double second)
        {
            // Any answer that is not a string counts as none. An answer "52.1|4.3" gives { 52.1,
            // 4.3 }.
            string answer = CallPage(function, first, second) as string;
            if (answer == null)
            {
                return null;
            }
            string[] fields = answer.Split(Map.SplitCharacter()[0]);
            return new double[] { double.Parse(fields[0], CultureInfo.InvariantCulture), double.Parse(fields[1], CultureInfo.InvariantCulture) };
        }

        private void SetLatLngFromPage(MapLogger mapLogger, int x, int y)
        {
            // Latitude and longitude stay as they were when the page gives no answer.
            double[] latLng = CallPageForPair("PointToLatLng", x, y);
            if (latLng != null)
            {
                mapLogger.GetCoordinates().m_latitude = latLng[0];
                mapLogger.GetCoordinates().m_longitude = latLng[1];
            }
        }

        /// <summary>
        /// The page is loaded again only when the map has changed what it shows.
        /// </summary>
        override protected void RefreshPage()
        {
            // The text holds the centre, zoom, lock state and every logger, so a change to any of
            // them reloads the page.
            string pageText = MakePage();
            if (pageText != m_PageText)
            {
                m_PageText = pageText;
                // Setting DocumentText loads the page again, which fires DocumentCompleted and
                // resizes the map element.
                m_WebBrowser.DocumentText = pageText;
            }
            CancelWaitcursor();
        }

        override protected void RefreshValues()
        {
            base.RefreshValues();
            // Written with '.' decimals, matching the invariant parsing in CentreFieldKeyPress.
            valmebexNumericEntryFieldLatitude.Text = Number(m_Map.m_CenterLatitude);
            valmebexNumericEntryFieldLongitude.Text = Number(m_Map.m_CenterLongitude);
            labelZoomLevel.Text = m_Map.m_Zoom.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Called by the page when the map is moved or zoomed.
        /// </summary>
        public void OnMapMoved(double latitude, double longitude, int zoom)
        {
            // Only the model and the fields change here; the page is not reloaded.
            m_Map.m_CenterLatitude = latitude;
            m_Map.m_CenterLongitude = longitude;
            m_Map.m_Zoom = zoom;
            RefreshValues();
        }

        override protected void OnLoggerAdded(PWObject pwObject, DragEventArgs e)
        {
            base.OnLoggerAdded(pwObject, e);
            // The screen point becomes browser client pixels, which the page turns into latitude
            // and longitude.
            Point point = m_WebBrowser.PointToClient(new Point(e.X, e.Y));
            SetLatLngFromPage(m_Map.m_SelectedMapLogger, point.X, point.Y);
            RefreshAll();
        }

        override protected void btnFromImage_Click(object sender, EventArgs e)
        {
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                MapLogger.Coordinates coordinates = mapLogger.GetCoordinates();
                // Loggers with no screen place (0, 0) are skipped. The result depends on where the
                // web map is centred and zoomed at that moment.
                if (coordinates.m_screenX != 0 || coordinates.m_screenY != 0)
                {
                    SetLatLngFromPage(mapLogger, coordinates.m_screenX, coordinates.m_screenY);
                }
            }
            RefreshAll();
        }

        override protected void SaveLocation(MapLogger mapLogger)
        {
            // The reverse of SetLatLngFromPage; the int cast drops the fraction, so 120.8 becomes
            // 120.
            double[] point = CallPageForPair("LatLngToPoint", mapLogger.GetCoordinates().m_latitude, mapLogger.GetCoordinates().m_longitude);
            if (point != null)
            {
                mapLogger.GetCoordinates().m_screenX = (int)point[0];
                mapLogger.GetCoordinates().m_screenY = (int)point[1];
            }
        }

        override protected void LoggerBounce(PWObject pwObject)
        {
            base.LoggerBounce(pwObject);
            // The page is given the object's name, not a marker index.
            CallPage("Bounce", pwObject.Name);
        }

        override protected void OnLockLoggers(bool bLock)
        {
            CallPage("LockMarkers", bLock);
        }

        private void CentreFieldKeyPress(object sender, KeyPressEventArgs e)
        {
            FormatNumericField(sender as ValmebexNumericEntryField, e);
            double latitude, longitude;
            // Acts only on Enter, and only when both fields parse as invariant numbers; "52,5"
            // fails and nothing moves.
            if (e.KeyChar == '\r'
                && double.TryParse(valmebexNumericEntryFieldLatitude.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                && double.TryParse(valmebexNumericEntryFieldLongitude.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                m_Map.m_CenterLatitude = latitude;
                m_Map.m_CenterLongitude = longitude;
                CallPage("SetCenter", latitude, longitude);
            }
        }

        override protected void valmebexNumericEntryFieldLatitude_KeyPress(object sender, KeyPressEventArgs e)
        {
            CentreFieldKeyPress(sender, e);
        }

        override protected void valmebexNumericEntryFieldLongitude_KeyPress(object sender, KeyPressEventArgs e)
        {
            CentreFieldKeyPress(sender, e);
        }

        override protected void buttonSearch_Click(object sender, EventArgs e)
        {
            CallPage("SearchAddress", textBoxAddress.Text);
        }

        override protected void ZoomToFit_Click(object sender, EventArgs e)
        {
            CallPage("ZoomToFit");
        }

        override protected void SetMapLocationAndSize()
        {
            if (m_MapHtmlElement != null)
            {
                // Fits the map element to the browser's client area: 800 by 600 gives
                // "width:800px;height:600px".
                m_MapHtmlElement.Style = "width:" + m_WebBrowser.ClientSize.Width + "px;height:" + m_WebBrowser.ClientSize.Height + "px";
            }
        }

        override protected void MapForm_Resize(object sender, EventArgs e)
        {
            OnResise();
        }

        /// <summary>
        /// The browser's print dialogs need a loaded document.
        /// </summary>
        override public void Print()
        {
            if (m_WebBrowser.Document != null)
            {
                m_WebBrowser.ShowPrintDialog();
            }
        }

        override public void PrintPreview()
        {
            if (m_WebBrowser.Document != null)
            {
                m_WebBrowser.ShowPrintPreviewDialog();
            }
        }
    }
}
