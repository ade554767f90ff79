/*
 * Shows a plug-in map window that places one map's loggers (MapLogger), with side fields for the
 * selected logger's latitude and longitude, a lock checkbox, and a transparent panel laid over the
 * map area to receive drag-and-drop. ShowInstance reads the config to choose the web-page or
 * GIS-image subclass, keeps one static instance, and calls Show, which loads the map for a
 * PWObject, hooks database and logger events, and refreshes. Database changes, logger events,
 * marker callbacks and control input all end in RefreshAll or RefreshValues, which rewrite the
 * fields from the map's selected logger and call the subclass's RefreshPage. Most virtual methods
 * here are empty hooks that the two kinds override. Closing saves the map, unhooks every event,
 * disposes the form and clears the static instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Net.NetworkInformation;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;


using CommonData = PrimeWorks.CommonData;
using PrimeWorks.CommonData;
using PrimeWorks.PlugIn;
using PrimeWorks.DataBaseLibrary;

using System.Runtime.InteropServices;
using Valmebex.Utilities;
using Valmebex.CommonStuff;
using PrimeWorks.CommonLib;

namespace Valmebex.Mapping
{
    /// <summary>
    /// Base for the two map kinds that ShowInstance creates; it holds the map, the logger list
    /// handling, the side controls and the plug-in interface members both kinds share.
    /// </summary>
    public class MapForm : Form, IPlugInFormPrinting, IPlugInForm
    {
        /// <summary>
        /// Win32 extended style ORed into CreateParams so the window does not take activation when
        /// it is shown or clicked.
        /// </summary>
        public static int WS_EX_NOACTIVATE = 0x08000000;
        public static int WS_EX_TRANSPARENT = 0x20;
        protected IPlugBI M_objPlugInBrowser = null;
        /// <summary>
        /// The one open map window, set by ShowInstance and set back to null in FormClosed so that
        /// the next call builds a new one.
        /// </summary>
        public static MapForm M_Instance = null;
        /// <summary>
        /// Initialise makes every map form an MDI child of this form and calls LayoutMdi on it, so
        /// it must be set before any map form is constructed.
        /// </summary>
        public static Form M_AppMainForm = null;
        public static Panel M_Panel = null;
        public static bool M_bIsPrimeWorks = false;
        /// <summary>
        /// Zoom passed to Map.GetMap whenever this form loads a map, both in the constructor and
        /// when Show switches objects.
        /// </summary>
        protected const int m_DefaultZoom = 17;
        protected const int m_GroupZoom = 13;
        /// <summary>
        /// True from a PWObject.OnDragStart until EndLoggerDrag, which runs on a drop or when
        /// OnMouseMove2 is called during the drag.
        /// </summary>
        private bool m_bInDrag = false;
        /// <summary>
        /// Maximised state taken once in Initialise, for the subclasses to use.
        /// </summary>
        protected bool m_bWasMaximised = false;
        /// <summary>
        /// Built with this form in Initialise and registered application-wide; Dispose removes it
        /// again.
        /// </summary>
        private IMessageFilter m_MessageFilter;
        /// <summary>
        /// The map being shown; Show saves it and replaces it when the form is reused for another
        /// object.
        /// </summary>
        protected Map m_Map = null;
        /// <summary>
        /// False while code writes control values, so checkBoxLocked_CheckedChanged and the key
        /// handlers ignore changes that did not come from the user.
        /// </summary>
        protected bool m_bUserEntry = false;
        /// <summary>
        /// Set by the first Show; from then on Show and AddDBEventHandlers remove the handlers of
        /// the previous load before adding new ones.
        /// </summary>
        protected bool m_bInitialised = false;
        protected LanguageConversion languageconversion = new LanguageConversion();
        protected DataBase m_DataBase = null;
        /// <summary>
        /// Integer codes the map page passes as markerEvent to OnMarkerEvent.
        /// </summary>
        private enum GMarkerEvents { Moved = 0, Deleted = 1, Selected = 2 };
        /// <summary>
        /// Lock state shown in checkBoxLocked, starting locked; RefreshValues copies it into the
        /// checkbox, which IsLocked then reads.
        /// </summary>
        protected bool bLoggersLocked = true;
        protected bool screenLocationPriority = false;

        protected HtmlElement m_TitleHtmlElement = null;
        protected HtmlElement m_MapHtmlElement = null;
        /// <summary>
        /// Lets the data-update handler re-post itself to the UI thread with BeginInvoke.
        /// </summary>
        private delegate void m_DataBase_OnDataUpdatedEventHandlerDelegate(object sender, PWObjectEventArgs e);

        #region PrintAndTransferAPIWrappers
        /// <summary>
        /// WinINet call used by SetIEProxySettings; with a null handle the option applies to the
        /// whole process.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// Managed layout of INTERNET_PROXY_INFO: the access type, then pointers to ANSI strings
        /// for the proxy and its bypass list.
        /// </summary>
        struct Struct_INTERNET_PROXY_INFO
        {
            public int dwAccessType;
            public IntPtr proxy;
            public IntPtr proxyBypass;
        }
        #endregion //PrintAndTransferAPIWrappers

        /// <summary>
        /// The map is loaded before the controls are built, and Initialise runs last because it
        /// needs the controls and M_AppMainForm.
        /// </summary>
        public MapForm(IHostBI objHost, DataBase dataBase, IPlugBI objPlugInBrowser, PWObject pwObject, string settings)
        {
            M_objPlugInBrowser = objPlugInBrowser;
            m_DataBase = dataBase;
            m_Map = Map.GetMap(pwObject, m_DataBase, m_DefaultZoom);
            InitializeComponent();
            Initialise();
        }

        private void OnPingCallBack()
        {

        }

        /// <summary>
        /// In GIS mode the settings string is the configured GIS location; otherwise it is the
        /// proxy server when useProxy is true, and empty when it is not. For example, display false
        /// and useProxy true gives a WebBrowserMapForm built with the proxyServer string.
        /// </summary>
        static public void ShowInstance(DataBase dataBase, PWObject pwObject, IHostBI objHost, IPlugBI objPlugInBrowser)
        {
            string settings = "";
            ConfigFile configFile = new ConfigFile();
            bool bUseIGis = configFile.GetBoolean("BackGroundGISLocation", "display", false);
            if (bUseIGis == false)
            {
                if (configFile.GetBoolean("Internet", "useProxy", false))
                {
                    settings = configFile.GetString("Internet", "proxyServer", "");
                }
            }
            else
            {
                settings = configFile.GetString("BackGroundGISLocation", "location", "");
            }
            // The first call creates whichever kind the config asks for.
            if (M_Instance == null)
            {
                if (bUseIGis == false)
                {
                    M_Instance = new WebBrowserMapForm(objHost, dataBase, objPlugInBrowser, pwObject, settings);
                }
                else
                {
                    M_Instance = new GISImageMapForm(objHost, dataBase, objPlugInBrowser, pwObject, settings);
                }
            }
            else
            {
                // With the web map configured, an existing window is always replaced by a new web
                // form. With GIS configured, it is replaced only when the current one is a web
                // form. The replaced window is closed first: its FormClosed saves its map and
                // clears M_Instance.
                if (bUseIGis == false && M_Instance != null)
                {
                    M_Instance.Close();
                    M_Instance = new WebBrowserMapForm(objHost, dataBase, objPlugInBrowser, pwObject, settings);
                }
                else if (bUseIGis == true && M_Instance is WebBrowserMapForm)
                {
                    M_Instance.Close();
                    M_Instance = new GISImageMapForm(objHost, dataBase, objPlugInBrowser, pwObject, settings);
                }
            }
            // Each kind's Show does its own loading, then MapForm.Show the part that both share.
            M_Instance.Show(objHost, dataBase, objPlugInBrowser, pwObject);
        }

        /// <summary>
        /// Order matters: on reuse the old loggers lose their OnEvent hooks and the old map is
        /// saved before the new one is loaded; then OnLoading hooks the new loggers, the database
        /// handlers are attached, and m_bInitialised is set only after that, so the first call
        /// removes nothing.
        /// </summary>
        public virtual void Show(IHostBI objHost, DataBase dataBase, IPlugBI objPlugInBrowser, PWObject pwObject)
        {
            if (m_bInitialised)
            {
                // Reused for another object: the current map is saved and the other one loaded.
                RemoveLoggerEventHandlers();
                m_Map.Save();
                m_Map = Map.GetMap(pwObject, dataBase, m_DefaultZoom);
            }
            // Hooks pwObject_OnEvent on every logger of the map just loaded, matching the
            // RemoveLoggerEventHandlers call made on reuse.
            OnLoading();
            AddDBEventHandlers();
            m_bInitialised = true;
            RefreshAll();
            // The parameterless Form.Show, not this overload.
            Show();
        }

        /// <summary>
        /// Called by the web map page (ObjectForScripting) when a marker is moved, deleted or
        /// selected.
        /// </summary>
        public void OnMarkerEvent(string name, int markerEvent, double latitude, double longitude)
        {
            // The name is turned into a PWObject through the database and matched against the
            // map's loggers; a name with no logger on this map is ignored.
            MapLogger mapLogger = FindMapLogger(m_DataBase.GetPWObject(name));
            if (mapLogger == null)
            {
                return;
            }
            // The integer is cast straight to the enum; a value other than 0, 1 or 2 matches no
            // case and only refreshes the fields.
            switch ((GMarkerEvents)markerEvent)
            {
                case GMarkerEvents.Moved:
                    // A moved marker writes into the logger's coordinate object; the values are
                    // stored when the map is saved.
                    mapLogger.GetCoordinates().m_latitude = latitude;
                    mapLogger.GetCoordinates().m_longitude = longitude;
                    break;
                case GMarkerEvents.Deleted:
                    OnDeleteLogger(mapLogger);
                    break;
                case GMarkerEvents.Selected:
                    m_Map.m_SelectedMapLogger = mapLogger;
                    break;
            }
            // Only the side fields are refreshed here, not the page.
            RefreshValues();
        }

        /// <summary>
        /// The map's logger whose object this is, or null when it is not on the map.
        /// </summary>
        protected MapLogger FindMapLogger(PWObject pwObject)
        {
            // List.Find returns the first logger whose object compares equal with ==, or null when
            // none does.
            return m_Map.GetMapLoggers().Find(mapLogger => mapLogger.GetPWObject() == pwObject);
        }

        protected void ShowNoNetworkFoundError(string a_Message)
        {
            // The caption comes from the Language resources embedded in this assembly.
            ResourceManager rm = new ResourceManager("Valmebex.Mapping.Language", System.Reflection.Assembly.GetExecutingAssembly());

            string caption = rm.GetString("srGoogleNotFoundCaption");
            System.Windows.Forms.MessageBox.Show(a_Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // Closing runs FormClosed, which saves the map and clears M_Instance.
            this.Close();
        }

        /// <summary>
        /// Runs once, from the constructor.
        /// </summary>
        private void Initialise()
        {
            m_bUserEntry = false;
            // The transparent panel stays hidden until a drag starts.
            DisableTransparentPanel();

            // Each map form becomes an MDI child of the host's main window; ArrangeIcons then
            // lines up the minimised children.
            this.MdiParent = M_AppMainForm;
            M_AppMainForm.LayoutMdi(MdiLayout.ArrangeIcons);
            m_MessageFilter = new MouseMoveMessageFilter(this);
            // The filter sees messages for the whole application's message loop, not just this
            // form.
            Application.AddMessageFilter(m_MessageFilter);
            // These events are static, so a form that never unhooked them would keep receiving
            // drags and clicks; FormClosed removes both.
            PWObject.OnDragStart += new PWObject.OnDragStartDelegate(PWObject_OnDragStart);
            PWObject.OnLoggerClicked += new PWObject.OnLoggerClickDel(PWObject_OnLoggerClicked);
            m_bWasMaximised = (this.WindowState == FormWindowState.Maximized);

            m_bUserEntry = true;

        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription per handler across repeated Show
        /// calls; removal with a new delegate works because delegates compare by target and method.
        /// </summary>
        protected void AddDBEventHandlers()
        {
            if (m_bInitialised)
            {
                RemoveDBEventHandlers();
            }

            m_DataBase.OnRemovePWObjectEventHandler += new RemovePWObjectEventHandler(OnPWObjectDelete);
            m_DataBase.OnRenamePWObjectEventHandler += new RenamePWObjectEventHandler(OnPWObjectRename);
            m_DataBase.OnDataUpdatedEventHandler += new OnDataUpdatedEventHandler(m_DataBase_OnDataUpdatedEventHandler);
        }

        private void RemoveDBEventHandlers()
        {
            m_DataBase.OnRemovePWObjectEventHandler -= new RemovePWObjectEventHandler(OnPWObjectDelete);
            m_DataBase.OnRenamePWObjectEventHandler -= new RenamePWObjectEventHandler(OnPWObjectRename);
            m_DataBase.OnDataUpdatedEventHandler -= new OnDataUpdatedEventHandler(m_DataBase_OnDataUpdatedEventHandler);
        }

        /// <summary>
        /// The database may raise this from another thread; BeginInvoke reposts the same call to
        /// the UI thread, where InvokeRequired is false and RefreshAll runs.
        /// </summary>
        virtual protected void m_DataBase_OnDataUpdatedEventHandler(object sender, PWObjectEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new m_DataBase_OnDataUpdatedEventHandlerDelegate(m_DataBase_OnDataUpdatedEventHandler),
                    new Object[] { sender, e });
                return;
            }
            RefreshAll();
        }

        /// <summary>
        /// A deleted object's logger is removed from the map, unhooked and deselected before the
        /// refresh.
        /// </summary>
        virtual protected void OnPWObjectDelete(Object Sender, PWObjectEventArgs e)
        {
            MapLogger mapLogger = FindMapLogger(e.PWObject);
            if (mapLogger != null)
            {
                OnDeleteLogger(mapLogger);
            }
            RefreshAll();
        }

        virtual protected void OnPWObjectRename(object sender, RenamePWObjectEventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Adds the no-activate style to every window handle created for this form.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | WS_EX_NOACTIVATE;
                return cp;
            }
        }

        /// <summary>
        /// Public entry for the host to make the subclass lay out its map again.
        /// </summary>
        public void OnResise()
        {
            SetMapLocationAndSize();
        }

        virtual protected void SetMapLocationAndSize()
        {

        }

        /// <summary>
        /// The wait cursor is set first and nothing here clears it; CancelWaitcursor does. The
        /// controls panel is collapsed whenever the map's m_bControlsVisible is false.
        /// </summary>
        protected void RefreshAll()
        {
            UseWaitCursor2();
            RefreshValues();
            RefreshPage();
            splitContainer1.Panel2Collapsed = !m_Map.m_bControlsVisible;
        }

        protected void SetTransparentPanelLocation(Point location)
        {
            this.panelTransparent.Location = location;
        }

        /// <summary>
        /// Writing the checkbox with m_bUserEntry false keeps checkBoxLocked_CheckedChanged from
        /// calling LockLoggers again. Invariant culture formats 51.5 as "51.5" on any locale,
        /// matching the parsing in OnCoordinatesChange.
        /// </summary>
        virtual protected void RefreshValues()
        {
            m_bUserEntry = false;
            MapLogger mapLogger = m_Map.m_SelectedMapLogger;
            valmebexNumericEntryFieldLoggerLatitude.Text = (mapLogger == null) ? "" : mapLogger.GetCoordinates().m_latitude.ToString(CultureInfo.InvariantCulture);
            valmebexNumericEntryFieldLoggerLongitude.Text = (mapLogger == null) ? "" : mapLogger.GetCoordinates().m_longitude.ToString(CultureInfo.InvariantCulture);
            checkBoxLocked.Checked = bLoggersLocked;
            m_bUserEntry = true;
        }

        /// <summary>
        /// Called from OnLoading; every logger of the loaded map gets one pwObject_OnEvent hook.
        /// </summary>
        protected virtual void DefineLoggers()
        {
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                mapLogger.GetPWObject().OnEvent += new PWObject.OnEventDelegate(pwObject_OnEvent);
            }
        }

        /// <summary>
        /// The dropped object's logger, new or already on the map, becomes the selected one; the
        /// kind then sets its place from the drop point.
        /// </summary>
        virtual protected void OnLoggerAdded(PWObject pwObject, DragEventArgs e)
        {
            // Dropping an object already on the map reuses its logger, so it is neither added nor
            // hooked a second time.
            MapLogger mapLogger = FindMapLogger(pwObject);
            if (mapLogger == null)
            {
                mapLogger = new MapLogger(pwObject, m_DataBase);
                pwObject.OnEvent += new PWObject.OnEventDelegate(pwObject_OnEvent);
                m_Map.GetMapLoggers().Add(mapLogger);
            }
            m_Map.m_SelectedMapLogger = mapLogger;
        }

        virtual protected void pwObject_OnEvent(PWObject pwObject, EventData eventData)
        {
            RefreshAll();
        }

        virtual protected void OnLockLoggers(bool bLock)
        {
        }

        virtual protected void valmebexNumericEntryFieldLongitude_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        virtual protected void valmebexNumericEntryFieldLatitude_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        virtual protected void checkBoxShowLoggerNames_CheckedChanged(object sender, EventArgs e)
        {
        }

        virtual protected void comboBoxMapType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hook that FormClosed calls for loggers whose screen position is 0,0.
        /// </summary>
        virtual protected void SaveLocation(MapLogger mapLogger)
        {

        }

        /// <summary>
        /// DragEffect returns null for data it rejects; EndLoggerDrag still ends the drag and hides
        /// the panel in that case.
        /// </summary>
        virtual protected void panelTransparent_DragDrop(object sender, DragEventArgs e)
        {
            CommonData.PWObject pwObject = DragEffect(sender, e);
            EndLoggerDrag(pwObject, e);
        }

        /// <summary>
        /// Only sets the drag feedback; the returned object is not needed until the drop.
        /// </summary>
        protected void panelTransparent_DragEnter(object sender, DragEventArgs e)
        {
            DragEffect(sender, e);
        }

        protected void panelTransparent_DragOver(object sender, DragEventArgs e)
        {
            DragEffect(sender, e);
        }
        virtual protected void buttonSearch_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both fields must parse as invariant floats: "-12.5" and "3" set latitude -12.5 and
        /// longitude 3, while "12,5" fails, leaves the logger unchanged, and the refresh then
        /// overwrites the typed text with the stored values.
        /// </summary>
        virtual protected void OnCoordinatesChange()
        {
            MapLogger mapLogger = m_Map.m_SelectedMapLogger;
            double latitude, longitude;
            if (mapLogger != null
                && double.TryParse(valmebexNumericEntryFieldLoggerLatitude.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                && double.TryParse(valmebexNumericEntryFieldLoggerLongitude.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                mapLogger.GetCoordinates().m_latitude = latitude;
                mapLogger.GetCoordinates().m_longitude = longitude;
            }
            RefreshAll();
        }

        virtual protected void RefreshPage()
        {
        }

        virtual protected void CancelWaitcursor()
        {
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// The panel is placed at the origin and sized to the map half of the split container, then
        /// brought to the front so drops land on it rather than on the map content.
        /// </summary>
        virtual protected void EnableTransparentPanel()
        {
            SetTransparentPanelLocation(Point.Empty);
            TransparentPanelSize = splitContainer1.Panel1.ClientSize;
            this.panelTransparent.Visible = true;
            this.panelTransparent.BringToFront();
        }

        virtual protected void DisableTransparentPanel()
        {
            this.panelTransparent.Visible = false;
        }

        private void UseWaitCursor2()
        {
            Application.UseWaitCursor = true;
        }


        /// <summary>
        /// Runs in Show before the database handlers are attached.
        /// </summary>
        protected void OnLoading()
        {
            DefineLoggers();
        }

        /// <summary>
        /// A null object ends the drag without adding a logger, as OnMouseMove2 does.
        /// </summary>
        protected void EndLoggerDrag(PWObject pwObject, DragEventArgs e)
        {
            if (pwObject != null)
            {
                OnLoggerAdded(pwObject, e);
            }

            m_bInDrag = false;
            DisableTransparentPanel();
        }

        /// <summary>
        /// The logger's own OnDelete runs before it is unhooked and removed; the selection is
        /// cleared even when a different logger was selected.
        /// </summary>
        protected void OnDeleteLogger(MapLogger mapLogger)
        {
            mapLogger.OnDelete();
            mapLogger.GetPWObject().OnEvent -= new PWObject.OnEventDelegate(pwObject_OnEvent);
            m_Map.GetMapLoggers().Remove(mapLogger);

            m_Map.m_SelectedMapLogger = null;
        }



        /// <summary>
        /// Returns the dragged object only if the data holds a PWObject that CanDragToMap allows,
        /// setting Move|Copy; a refused object sets None and returns null, and other data leaves
        /// the effect unchanged and returns null.
        /// </summary>
        protected CommonData.PWObject DragEffect(object sender, DragEventArgs e)
        {
            CommonData.PWObject pwObject = null;
            if (e.Data.GetDataPresent(typeof(CommonData.PWObject)))
            {
                pwObject = (CommonData.PWObject)e.Data.GetData(typeof(CommonData.PWObject));
                if (pwObject.CanDragToMap())
                {
                    e.Effect = DragDropEffects.Move | DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                    pwObject = null;
                }
            }
            return pwObject;
        }

        /// <summary>
        /// Showing the transparent panel makes the coming drop arrive at panelTransparent_DragDrop.
        /// </summary>
        private void StartLoggerDrag(PWObject pwObject)
        {
            m_bInDrag = true;
            EnableTransparentPanel();
        }

        /// <summary>
        /// Stores the state, lets the subclass apply it to its markers, then rewrites the checkbox.
        /// </summary>
        protected void LockLoggers(bool bLock)
        {
            bLoggersLocked = bLock;
            OnLockLoggers(bLock);
            RefreshValues();
        }

        /// <summary>
        /// Ignores changes made while code fills the controls.
        /// </summary>
        protected void checkBoxLocked_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry == false)
            {
                return;
            }

            LockLoggers(this.checkBoxLocked.Checked);
        }

        /// <summary>
        /// Keys other than '-' pass through to the field unchanged.
        /// </summary>
        protected void FormatNumericField(ValmebexNumericEntryField sender, KeyPressEventArgs e)
        {
            // A '-' key puts a sign at the front wherever the caret is: "12.5" becomes "-12.5",
            // and an existing leading '-' is left alone. An empty field becomes "-" with the caret
            // after it. The key press is marked as handled, so the sign is not typed a second time.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
                if (sender.Text != "")
                {
                    if (sender.Text[0] != '-')
                    {
                        sender.Text = sender.Text.Insert(0, "-");
                    }
                }
                else
                {
                    sender.Text = "-";
                    sender.Select(1, 0);
                }
            }
        }

        /// <summary>
        /// Clicking a logger on the map selects it and refreshes; objects not on this map are
        /// ignored.
        /// </summary>
        protected virtual void LoggerBounce(PWObject pwObject)
        {
            MapLogger mapLogger = FindMapLogger(pwObject);
            if (mapLogger != null)
            {
                m_Map.m_SelectedMapLogger = mapLogger;
                RefreshAll();
            }
        }

        /// <summary>
        /// The proxy string and the bypass "local" are copied as ANSI strings, the struct is copied
        /// into a CoTaskMem block, and that block is passed with a null handle. Any exception is
        /// shown in a message box owned by this form.
        /// </summary>
        public void SetIEProxySettings(string strProxy)
        {
            const int INTERNET_OPEN_TYPE_PROXY = 3;
            const int INTERNET_OPTION_PROXY = 38;
            try
            {
                Struct_INTERNET_PROXY_INFO proxyInfo;
                proxyInfo.dwAccessType = INTERNET_OPEN_TYPE_PROXY;
                proxyInfo.proxy = Marshal.StringToHGlobalAnsi(strProxy);
                proxyInfo.proxyBypass = Marshal.StringToHGlobalAnsi("local");
                int size = Marshal.SizeOf(proxyInfo);
                IntPtr buffer = Marshal.AllocCoTaskMem(size);
                Marshal.StructureToPtr(proxyInfo, buffer, true);
                InternetSetOption(IntPtr.Zero, INTERNET_OPTION_PROXY, buffer, size);
                // WinINet keeps its own copy of the setting, so the unmanaged memory is freed.
                Marshal.FreeCoTaskMem(buffer);
                Marshal.FreeHGlobal(proxyInfo.proxy);
                Marshal.FreeHGlobal(proxyInfo.proxyBypass);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Map - Error");
            }
        }

        private void buttonGo_Click(object sender, EventArgs e)
        {
            RefreshPage();
        }

        /// <summary>
        /// Any key gets sign handling; Enter also applies both fields to the selected logger, but
        /// only while unlocked.
        /// </summary>
        private void valmebexNumericEntryFieldLoggerLatitude_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_bUserEntry == false)
            {
                return;
            }

            FormatNumericField(sender as ValmebexNumericEntryField, e);

            if (e.KeyChar == '\r')
            {
                if (!IsLocked())
                {
                    OnCoordinatesChange();
                }
            }
        }

        private void webBrowser1_SizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same rules as the latitude field: sign handling, then Enter applies both fields when
        /// unlocked.
        /// </summary>
        private void valmebexNumericEntryFieldLoggerLongitude_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_bUserEntry == false)
            {
                return;
            }

            FormatNumericField(sender as ValmebexNumericEntryField, e);

            if (e.KeyChar == '\r')
            {
                if (!IsLocked())
                {
                    OnCoordinatesChange();
                }
            }
        }

        protected virtual void panelTransparent_MouseEnter(object sender, EventArgs e)
        {

        }

        private void LoggerClicked(PWObject pwObject)
        {
            LoggerBounce(pwObject);
        }

        virtual protected void MapForm_ResizeEnd(object sender, EventArgs e)
        {
        }

        virtual protected void MapForm_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the checkbox rather than bLoggersLocked; RefreshValues keeps the two the same.
        /// </summary>
        private bool IsLocked()
        {
            return this.checkBoxLocked.Checked;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Loggers still at screen position 0,0 get SaveLocation before the map is saved; then
        /// database and static events are unhooked, the form is disposed, and M_Instance is cleared
        /// so the next ShowInstance builds a new window.
        /// </summary>
        private void MapForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                if (mapLogger.GetCoordinates().m_screenX==0 &&mapLogger.GetCoordinates().m_screenY==0)
                {
                    SaveLocation(mapLogger);
                }
            }
            m_Map.Save();
            RemoveDBEventHandlers();
            PWObject.OnDragStart -= new PWObject.OnDragStartDelegate(PWObject_OnDragStart);
            PWObject.OnLoggerClicked -= new PWObject.OnLoggerClickDel(PWObject_OnLoggerClicked);
            this.Dispose();
            M_Instance = null;
            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// When called during a drag, ends it without adding a logger and hides the transparent
        /// panel.
        /// </summary>
        public void OnMouseMove2(int x, int y, MouseMoveMessageFilter.eKey key)
        {
            if (m_bInDrag)
            {
                EndLoggerDrag(null, null);
            }
        }

        private void PWObject_OnDragStart(PWObject pwObject)
        {
            StartLoggerDrag(pwObject);
        }

        private void PWObject_OnLoggerClicked(PWObject pwObject)
        {
            LoggerClicked(pwObject);
        }

        #region IPlugInForm Members

        /// <summary>
        /// The plug-in passed to the constructor.
        /// </summary>
        IPlugBI IPlugInForm.SourcePlugIn
        {
            get
            {
                return this.M_objPlugInBrowser;
            }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        bool IPlugInForm.CloseAfterCreate
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This form adds no status bar panels, toolbars or property pages, returning empty arrays
        /// rather than null.
        /// </summary>
        PWStatusBarPanel[] IPlugInForm.StatusBarPanels
        {
            get
            {
                return new PWStatusBarPanel[0];
            }
        }

        PWToolBar[] IPlugInForm.ToolBars
        {
            get
            {
                return new PWToolBar[0];
            }
        }

        PWTabPage[] IPlugInForm.PropertyPages
        {
            get
            {
                return new PWTabPage[0];
            }
        }

        void IPlugInForm.ApplyProperties(object sender, PlugInPropertiesEventArgs e)
        {
        }
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // After the base dispose, the logger OnEvent hooks and the message filter are removed;
            // FormClosed reaches this through its Dispose call.
            base.Dispose(disposing);
            RemoveLoggerEventHandlers();
            Application.RemoveMessageFilter(m_MessageFilter);
        }

        /// <summary>
        /// Undoes the hooks made by DefineLoggers and OnLoggerAdded for the loggers currently on
        /// the map.
        /// </summary>
        private void RemoveLoggerEventHandlers()
        {
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                mapLogger.GetPWObject().OnEvent -= new PWObject.OnEventDelegate(pwObject_OnEvent);
            }
        }

        #region Windows Form Designer generated code

        #region IPlugInFormPrinting Members

        /// <summary>
        /// Printing and preview are always enabled; Print and PrintPreview are subclass hooks.
        /// </summary>
        public bool EnableFilePrint
        {
            get { return true; }
        }

        public bool EnableFilePrintPreview
        {
            get { return true; }
        }

        virtual public void Print()
        {
        }

        virtual public void PrintPreview()
        {
        }

        /// <summary>
        /// The getter always returns null and the setter discards its value.
        /// </summary>
        public System.Drawing.Printing.PageSettings PrinterSettings
        {
            get
            {
                return null;

            }
            set
            {

            }
        }

        #endregion

        /// <summary>
        /// Drag events on the map half itself go to these hooks; drops on the transparent panel go
        /// to panelTransparent_DragDrop.
        /// </summary>
        virtual protected void splitContainer1_Panel1_DragDrop(object sender, DragEventArgs e)
        {

        }

        virtual protected void splitContainer1_Panel1_DragEnter(object sender, DragEventArgs e)
        {

        }

        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected Valmebex.CommonStuff.ValmebexNumericEntryField valmebexNumericEntryFieldLongitude;
        protected Valmebex.CommonStuff.ValmebexNumericEntryField valmebexNumericEntryFieldLatitude;
        protected System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelAddress;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.CheckBox checkBoxLocked;
        protected System.Windows.Forms.GroupBox groupBox2;
        private TransparentPanel panelTransparent;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        protected Valmebex.CommonStuff.ValmebexNumericEntryField valmebexNumericEntryFieldLoggerLatitude;
        protected Valmebex.CommonStuff.ValmebexNumericEntryField valmebexNumericEntryFieldLoggerLongitude;
        protected System.Windows.Forms.Label labelZoomLevel;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.Panel panelControls;
        protected System.Windows.Forms.Button buttonSearch;
        protected System.Windows.Forms.SplitContainer splitContainer1;
        protected System.Windows.Forms.Button btnFromImage;        
        private System.Windows.Forms.Button ZoomToFit;


        /// <summary>
        /// Lets EnableTransparentPanel size the private panel to the map area.
        /// </summary>
        protected Size TransparentPanelSize
        {
            get { return panelTransparent.Size; }
            set { panelTransparent.Size = value; }
        }
        /// <summary>
        /// Builds the controls and applies localised text and layout from the form's resources. The
        /// controls half of the split container is fixed, so resizing the form changes the map
        /// half, and the transparent panel is the drop target.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelControls = new System.Windows.Forms.Panel();
            this.ZoomToFit = new System.Windows.Forms.Button();
            this.btnFromImage = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.valmebexNumericEntryFieldLoggerLatitude = new Valmebex.CommonStuff.ValmebexNumericEntryField();
            this.valmebexNumericEntryFieldLoggerLongitude = new Valmebex.CommonStuff.ValmebexNumericEntryField();
            this.checkBoxLocked = new System.Windows.Forms.CheckBox();
            this.labelZoomLevel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.valmebexNumericEntryFieldLongitude = new Valmebex.CommonStuff.ValmebexNumericEntryField();
            this.valmebexNumericEntryFieldLatitude = new Valmebex.CommonStuff.ValmebexNumericEntryField();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelTransparent = new Valmebex.Mapping.TransparentPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Font = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.panelTransparent);
            this.splitContainer1.Panel1.Font = null;
            this.splitContainer1.Panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.splitContainer1_Panel1_DragDrop);
            this.splitContainer1.Panel1.DragEnter += new System.Windows.Forms.DragEventHandler(this.splitContainer1_Panel1_DragEnter);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.panelControls);
            this.splitContainer1.Panel2.Font = null;
            // 
            // panelControls
            // 
            this.panelControls.AccessibleDescription = null;
            this.panelControls.AccessibleName = null;
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.BackgroundImage = null;
            this.panelControls.Controls.Add(this.btnFromImage);
            this.panelControls.Controls.Add(this.ZoomToFit);
            this.panelControls.Controls.Add(this.groupBox2);
            this.panelControls.Controls.Add(this.labelZoomLevel);
            this.panelControls.Controls.Add(this.groupBox1);
            this.panelControls.Controls.Add(this.label9);
            this.panelControls.Controls.Add(this.valmebexNumericEntryFieldLongitude);
            this.panelControls.Controls.Add(this.valmebexNumericEntryFieldLatitude);
            this.panelControls.Controls.Add(this.label2);
            this.panelControls.Controls.Add(this.label1);
            this.panelControls.Font = null;
            this.panelControls.Name = "panelControls";
            // 
            // ZoomToFit
            // 
            this.ZoomToFit.AccessibleDescription = null;
            this.ZoomToFit.AccessibleName = null;
            resources.ApplyResources(this.ZoomToFit, "ZoomToFit");
            this.ZoomToFit.BackgroundImage = null;
            this.ZoomToFit.Font = null;
            this.ZoomToFit.Name = "ZoomToFit";
            this.ZoomToFit.UseVisualStyleBackColor = true;
            this.ZoomToFit.Click += new System.EventHandler(this.ZoomToFit_Click);
            // 
            // btnFromImage
            // 
            this.btnFromImage.AccessibleDescription = null;
            this.btnFromImage.AccessibleName = null;
            resources.ApplyResources(this.btnFromImage, "btnFromImage");
            this.btnFromImage.BackgroundImage = null;
            this.btnFromImage.Font = null;
            this.btnFromImage.Name = "btnFromImage";
            this.btnFromImage.UseVisualStyleBackColor = true;
            this.btnFromImage.Click += new System.EventHandler(this.btnFromImage_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.valmebexNumericEntryFieldLoggerLatitude);
            this.groupBox2.Controls.Add(this.valmebexNumericEntryFieldLoggerLongitude);
            this.groupBox2.Controls.Add(this.checkBoxLocked);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Font = null;
            this.label8.Name = "label8";
            // 
            // valmebexNumericEntryFieldLoggerLatitude
            // 
            this.valmebexNumericEntryFieldLoggerLatitude.AccessibleDescription = null;
            this.valmebexNumericEntryFieldLoggerLatitude.AccessibleName = null;
            resources.ApplyResources(this.valmebexNumericEntryFieldLoggerLatitude, "valmebexNumericEntryFieldLoggerLatitude");
            this.valmebexNumericEntryFieldLoggerLatitude.BackgroundImage = null;
            this.valmebexNumericEntryFieldLoggerLatitude.Font = null;
            this.valmebexNumericEntryFieldLoggerLatitude.Name = "valmebexNumericEntryFieldLoggerLatitude";
            this.valmebexNumericEntryFieldLoggerLatitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valmebexNumericEntryFieldLoggerLatitude_KeyPress);
            // 
            // valmebexNumericEntryFieldLoggerLongitude
            // 
            this.valmebexNumericEntryFieldLoggerLongitude.AccessibleDescription = null;
            this.valmebexNumericEntryFieldLoggerLongitude.AccessibleName = null;
            resources.ApplyResources(this.valmebexNumericEntryFieldLoggerLongitude, "valmebexNumericEntryFieldLoggerLongitude");
            this.valmebexNumericEntryFieldLoggerLongitude.BackgroundImage = null;
            this.valmebexNumericEntryFieldLoggerLongitude.Font = null;
            this.valmebexNumericEntryFieldLoggerLongitude.Name = "valmebexNumericEntryFieldLoggerLongitude";
            this.valmebexNumericEntryFieldLoggerLongitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valmebexNumericEntryFieldLoggerLongitude_KeyPress);
            // 
            // checkBoxLocked
            // 
            this.checkBoxLocked.AccessibleDescription = null;
            this.checkBoxLocked.AccessibleName = null;
            resources.ApplyResources(this.checkBoxLocked, "checkBoxLocked");
            this.checkBoxLocked.BackgroundImage = null;
            this.checkBoxLocked.Font = null;
            this.checkBoxLocked.Name = "checkBoxLocked";
            this.checkBoxLocked.UseVisualStyleBackColor = true;
            this.checkBoxLocked.CheckedChanged += new System.EventHandler(this.checkBoxLocked_CheckedChanged);
            // 
            // labelZoomLevel
            // 
            this.labelZoomLevel.AccessibleDescription = null;
            this.labelZoomLevel.AccessibleName = null;
            resources.ApplyResources(this.labelZoomLevel, "labelZoomLevel");
            this.labelZoomLevel.Font = null;
            this.labelZoomLevel.Name = "labelZoomLevel";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.buttonSearch);
            this.groupBox1.Controls.Add(this.labelAddress);
            this.groupBox1.Controls.Add(this.textBoxAddress);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonSearch
            // 
            this.buttonSearch.AccessibleDescription = null;
            this.buttonSearch.AccessibleName = null;
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.BackgroundImage = null;
            this.buttonSearch.Font = null;
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // labelAddress
            // 
            this.labelAddress.AccessibleDescription = null;
            this.labelAddress.AccessibleName = null;
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Font = null;
            this.labelAddress.Name = "labelAddress";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.AccessibleDescription = null;
            this.textBoxAddress.AccessibleName = null;
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.textBoxAddress.BackgroundImage = null;
            this.textBoxAddress.Font = null;
            this.textBoxAddress.Name = "textBoxAddress";
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // valmebexNumericEntryFieldLongitude
            // 
            this.valmebexNumericEntryFieldLongitude.AccessibleDescription = null;
            this.valmebexNumericEntryFieldLongitude.AccessibleName = null;
            resources.ApplyResources(this.valmebexNumericEntryFieldLongitude, "valmebexNumericEntryFieldLongitude");
            this.valmebexNumericEntryFieldLongitude.BackgroundImage = null;
            this.valmebexNumericEntryFieldLongitude.Font = null;
            this.valmebexNumericEntryFieldLongitude.Name = "valmebexNumericEntryFieldLongitude";
            this.valmebexNumericEntryFieldLongitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valmebexNumericEntryFieldLongitude_KeyPress);
            // 
            // valmebexNumericEntryFieldLatitude
            // 
            this.valmebexNumericEntryFieldLatitude.AccessibleDescription = null;
            this.valmebexNumericEntryFieldLatitude.AccessibleName = null;
            resources.ApplyResources(this.valmebexNumericEntryFieldLatitude, "valmebexNumericEntryFieldLatitude");
            this.valmebexNumericEntryFieldLatitude.BackgroundImage = null;
            this.valmebexNumericEntryFieldLatitude.Font = null;
            this.valmebexNumericEntryFieldLatitude.Name = "valmebexNumericEntryFieldLatitude";
            this.valmebexNumericEntryFieldLatitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valmebexNumericEntryFieldLatitude_KeyPress);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // panelTransparent
            // 
            this.panelTransparent.AccessibleDescription = null;
            this.panelTransparent.AccessibleName = null;
            this.panelTransparent.AllowDrop = true;
            resources.ApplyResources(this.panelTransparent, "panelTransparent");
            this.panelTransparent.BackgroundImage = null;
            this.panelTransparent.Font = null;
            this.panelTransparent.Name = "panelTransparent";
            this.panelTransparent.DragOver += new System.Windows.Forms.DragEventHandler(this.panelTransparent_DragOver);
            this.panelTransparent.DragDrop += new System.Windows.Forms.DragEventHandler(this.panelTransparent_DragDrop);
            this.panelTransparent.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelTransparent_DragEnter);
            this.panelTransparent.MouseEnter += new System.EventHandler(this.panelTransparent_MouseEnter);
            // 
            // MapForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "MapForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MapForm_FormClosed);
            this.Resize += new System.EventHandler(this.MapForm_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MapForm_KeyDown);
            this.ResizeEnd += new System.EventHandler(this.MapForm_ResizeEnd);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Hook for the subclass; the base does nothing.
        /// </summary>
        virtual protected void btnFromImage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hook for the subclass's key handling.
        /// </summary>
        virtual protected void MapForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        { 

        }

        /// <summary>
        /// Hook for the subclass to fit the view to its loggers.
        /// </summary>
        virtual protected void ZoomToFit_Click(object sender, EventArgs e)
        {

        }
    }
}
