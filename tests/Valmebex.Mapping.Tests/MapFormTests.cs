/*
 * Drives the map window through the same entry point the host uses and works its real controls
 * without user input. Each test loads its own copy of the sample database, writes the settings
 * file that chooses the picture or the web map, and opens a map through Open. Helpers then fire
 * protected Control handlers by reflection, simulate drags and key presses, read pixels from the
 * picture box, and close message boxes on a timer. MapForm's instance and main form are static and
 * outlive a test, so Dispose closes the instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using Valmebex.Mapping;
using Xunit;

namespace Valmebex.Mapping.Tests
{
    /// <summary>
    /// Opens the map as the host does (MapForm.ShowInstance) and works its real controls.
    /// </summary>
    public class MapFormTests : IDisposable
    {
        private readonly string m_FileName = MapTests.CopySample();
        /// <summary>
        /// Holds MapForm.M_Instance as it was while a message box was open, because the instance
        /// can be cleared once the action behind the box finishes.
        /// </summary>
        private static MapForm s_FormBehindMessageBox;
        private DataBase m_DataBase;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh temp copy
        /// of the sample and the picture settings; the MDI main form is created once and then
        /// reused.
        /// </summary>
        public MapFormTests()
        {
            m_DataBase = DataBase.Load(m_FileName);
            WriteSettings("true", "Background.png");
            if (MapForm.M_AppMainForm == null)
            {
                MapForm.M_AppMainForm = new Form { IsMdiContainer = true };
                MapForm.M_AppMainForm.Show();
            }
        }

        /// <summary>
        /// Closes any map left open so the next test's Open starts without a shared instance.
        /// </summary>
        public void Dispose()
        {
            MapForm.M_Instance?.Close();
        }

        /// <summary>
        /// Overwrites the whole ini file in the base directory; display "true" with an image gives
        /// the picture map, and display "false" gives the web map.
        /// </summary>
        internal static void WriteSettings(string display, string location)
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrimeWorks.ini"),
                "[BackGroundGISLocation]\ndisplay=" + display + "\nlocation=" + location + "\n");
        }

        /// <summary>
        /// DoEvents pumps pending messages so the form finishes loading; the result is null if the
        /// form closed itself while opening.
        /// </summary>
        private MapForm Open(string name)
        {
            MapForm.ShowInstance(m_DataBase, m_DataBase.GetPWObject(name), null, null);
            Application.DoEvents();
            return MapForm.M_Instance;
        }

        /// <summary>
        /// Searches child controls recursively; Single throws if the name matches zero or several
        /// controls, and the cast throws on a wrong type.
        /// </summary>
        internal static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Invokes a protected Control.OnXxx(EventArgs) by name so the control's handlers run as
        /// they would for real input.
        /// </summary>
        internal static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Runs the action, closing each message box that it shows; returns their captions.
        /// </summary>
        internal static List<string> CloseMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so it still fires while the action is
            // blocked in a modal box's message loop, every 300 ms.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // ToList snapshots the open forms so that closing one does not change the
                // collection while it is enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add(box.Text);
                    s_FormBehindMessageBox = MapForm.M_Instance;
                    box.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return texts;
        }

        private PictureBox Picture(MapForm form)
        {
            return Find<SplitContainer>(form, "splitContainer1").Panel1.Controls.OfType<PictureBox>().Single();
        }

        /// <summary>
        /// Starting the drag must show the transparent panel. The point is converted to screen
        /// coordinates because DragEventArgs carries screen positions. DragEnter decides the
        /// effect, and DragDrop must hide the panel again.
        /// </summary>
        private void Drop(MapForm form, PWObject pwObject, Point point, DragDropEffects expected)
        {
            pwObject.RaiseDragStart();
            Panel panel = Find<Panel>(form, "panelTransparent");
            Assert.True(panel.Visible);
            Point screen = Picture(form).PointToScreen(point);
            DragEventArgs e = new DragEventArgs(new DataObject(pwObject), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
            Raise(panel, "OnDragEnter", e);
            Assert.Equal(expected, e.Effect);
            Raise(panel, "OnDragDrop", e);
            Assert.False(panel.Visible);
        }

        /// <summary>
        /// A '\r' key press acts as Enter to commit the text already set in the field.
        /// </summary>
        private void Type(MapForm form, string field, string text, char key)
        {
            TextBox textBox = Find<TextBox>(form, field);
            textBox.Text = text;
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(textBox, "OnKeyPress", e);
        }

        [Fact]
        public void MouseMoveAfterADragThatEndedElsewhereHidesTheDropPanel()
        {
            MapForm form = Open("North district");
            Panel panel = Find<Panel>(form, "panelTransparent");
            MouseMoveMessageFilter filter = new MouseMoveMessageFilter(form);
            m_DataBase.GetPWObject("Logger 101").RaiseDragStart();
            // 0x0201 is WM_LBUTTONDOWN and 0x0200 is WM_MOUSEMOVE. The lParam packs x in its low
            // word and y in its high word, so x = 0x64 = 100 and y = 0xC8 = 200. The filter passes
            // both messages on (false); the button press keeps the panel, and the move hides it.
            Message message = Message.Create(IntPtr.Zero, 0x0201, (IntPtr)1, (IntPtr)0x00C80064);
            Assert.False(filter.PreFilterMessage(ref message));
            Assert.True(panel.Visible);
            message.Msg = 0x0200;
            Assert.False(filter.PreFilterMessage(ref message));
            Assert.False(panel.Visible);
        }

        [Fact]
        public void ClosingSavesTheMapAndOpeningAnotherObjectReusesTheWindow()
        {
            MapForm form = Open("North district");
            Assert.NotNull(Picture(form).Image);
            Drop(form, m_DataBase.GetPWObject("Logger 101"), new Point(50, 60), DragDropEffects.Move | DragDropEffects.Copy);
            // Opening another object returns the same window, and the pixel at the drop point has
            // this colour.
            Assert.Same(form, Open("Logger 103"));
            Assert.Equal(Color.FromArgb(0xee, 0xf2, 0xe6).ToArgb(), Pixel(form, 50, 60));
            form.Close();
            Assert.Null(MapForm.M_Instance);

            // Reloading the file shows that closing saved the drop: the same point now draws red.
            m_DataBase = DataBase.Load(m_FileName);
            form = Open("North district");
            Assert.Equal(Color.Red.ToArgb(), Pixel(form, 50, 60));
        }

        private int Pixel(MapForm form, int x, int y)
        {
            // Pending paints are flushed first, and then the picture box is rendered into a bitmap
            // of its own size to read one pixel.
            Application.DoEvents();
            using (Bitmap bitmap = new Bitmap(Picture(form).Width, Picture(form).Height))
            {
                Picture(form).DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                return bitmap.GetPixel(x, y).ToArgb();
            }
        }

        [Fact]
        public void DropSelectAndTypeCoordinatesWhileUnlocked()
        {
            MapForm form = Open("North district");
            CheckBox locked = Find<CheckBox>(form, "checkBoxLocked");
            // Dropping the map's own folder onto itself is refused with DragDropEffects.None,
            // while loggers are accepted as Move or Copy.
            Drop(form, m_DataBase.GetPWObject("North district"), new Point(10, 10), DragDropEffects.None);
            Drop(form, m_DataBase.GetPWObject("Logger 102"), new Point(100, 120), DragDropEffects.Move | DragDropEffects.Copy);
            Drop(form, m_DataBase.GetPWObject("Logger 103"), new Point(200, 220), DragDropEffects.Move | DragDropEffects.Copy);
            Assert.Equal(Color.Green.ToArgb(), Pixel(form, 100, 120));
            // The lock is on after the drops. With the lock on, typing a latitude and then
            // selecting Logger 103 shows "0" in the field.
            Assert.True(locked.Checked);
            Type(form, "valmebexNumericEntryFieldLoggerLatitude", "12.5", '\r');
            m_DataBase.GetPWObject("Logger 103").RaiseLoggerClicked();
            Assert.Equal("0", Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLatitude").Text);

            m_DataBase.GetPWObject("Logger 102").RaiseLoggerClicked();
            // With the lock off, the typed coordinates stay with Logger 102: they come back when
            // it is selected again, and Logger 103 still shows 0.
            locked.Checked = false;
            Type(form, "valmebexNumericEntryFieldLoggerLongitude", "-3.25", '\r');
            Type(form, "valmebexNumericEntryFieldLoggerLatitude", "12.5", '\r');
            Assert.False(locked.Checked);
            m_DataBase.GetPWObject("Logger 103").RaiseLoggerClicked();
            Assert.Equal("0", Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLongitude").Text);
            m_DataBase.GetPWObject("Logger 102").RaiseLoggerClicked();
            Assert.Equal("12.5", Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLatitude").Text);
            Assert.Equal("-3.25", Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLongitude").Text);

            TextBox latitude = Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLatitude");
            KeyPressEventArgs minus = new KeyPressEventArgs('-');
            // The same arguments are raised twice. The key is handled, and 12.5 becomes -12.5 and
            // stays so, rather than flipping back.
            Raise(latitude, "OnKeyPress", minus);
            Raise(latitude, "OnKeyPress", minus);
            Assert.True(minus.Handled);
            Assert.Equal("-12.5", latitude.Text);
        }

        [Fact]
        public void HostChangesReachTheMap()
        {
            MapForm form = Open("North district");
            Drop(form, m_DataBase.GetPWObject("Logger 103"), new Point(100, 120), DragDropEffects.Move | DragDropEffects.Copy);
            Assert.Equal(Color.Green.ToArgb(), Pixel(form, 100, 120));
            // An alarm of 90 on the dropped logger turns its marker from green to red. Removing
            // the logger then clears the coordinate field and the red marker.
            m_DataBase.AddAlarm(m_DataBase.GetPWObject("Logger 103"), 90);
            Assert.Equal(Color.Red.ToArgb(), Pixel(form, 100, 120));
            form.Print();
            m_DataBase.Remove(m_DataBase.GetPWObject("Logger 103"));
            Assert.Equal("", Find<TextBox>(form, "valmebexNumericEntryFieldLoggerLatitude").Text);
            Assert.NotEqual(Color.Red.ToArgb(), Pixel(form, 100, 120));
        }

        [Fact]
        public void AMissingImageShowsTheErrorAndClosesTheWindow()
        {
            // With the settings pointing at a missing image, exactly one box captioned "Map -
            // Error" appears and the window closes. Restoring the settings lets the map open again
            // with its image.
            WriteSettings("true", "Missing.png");
            List<string> messages = CloseMessageBoxes(() => Open("North district"));
            Assert.Equal("Map - Error", Assert.Single(messages));
            Assert.Null(MapForm.M_Instance);
            WriteSettings("true", "Background.png");
            Assert.NotNull(Picture(Open("North district")).Image);
        }

        [Fact]
        public void TheWebKindReplacesTheWindowAndClosesWhenTheMapServerIsOutOfReach()
        {
            MapForm form = Open("North district");
            Drop(form, m_DataBase.GetPWObject("Logger 102"), new Point(30, 40), DragDropEffects.Move | DragDropEffects.Copy);
            // Switching to the web kind disposes the picture window when the next object opens.
            // The web form is the instance while "Map server not found" is shown, and then it
            // closes too.
            WriteSettings("false", "");
            List<string> captions = CloseMessageBoxes(() => Open("Logger 103"));
            Assert.True(form.IsDisposed);
            Assert.Equal("Map server not found", Assert.Single(captions));
            Assert.IsType<WebBrowserMapForm>(s_FormBehindMessageBox);
            Assert.Null(MapForm.M_Instance);
            // The dropped Logger 102 is still in the map once the picture window is replaced, so
            // the replacement saved the map.
            Assert.Single(Map.GetMap(m_DataBase.GetPWObject("North district"), m_DataBase, 17).GetMapLoggers());
        }

        [Fact]
        public void ThePageIsMadeFromTheMapAndItsLoggers()
        {
            PWObject folder = m_DataBase.GetPWObject("North district");
            Map map = Map.GetMap(folder, m_DataBase, 17);
            foreach (string name in new[] { "Logger 101", "Logger 102" })
            {
                map.GetMapLoggers().Add(new MapLogger(m_DataBase.GetPWObject(name), m_DataBase));
                // The latitude uses the count after each Add, giving 51.5 + 1 = 52.5 for Logger
                // 101 and 51.5 + 2 = 53.5 for Logger 102. The centre longitude is never set, so
                // the page shows lng: 0.
                map.GetMapLoggers().Last().GetCoordinates().m_latitude = 51.5 + map.GetMapLoggers().Count;
                map.GetMapLoggers().Last().GetCoordinates().m_longitude = -0.25;
            }
            map.m_CenterLatitude = 51.75;
            map.m_Zoom = 12;
            map.Save();
            WriteSettings("false", "");
            CloseMessageBoxes(() => Open("North district"));
            // Builds the page from the web form captured while its message box was open, by
            // calling its private MakePage through reflection.
            string page = (string)typeof(WebBrowserMapForm).GetMethod("MakePage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s_FormBehindMessageBox, null);
            Assert.Contains("center: { lat: 51.75, lng: 0 }, zoom: 12 }", page);
            Assert.Contains("var locked = true;", page);
            Assert.Contains("var loggers = [\"Logger 101|TEXT_EVENT_DATA|1793588400000|72|52.5|-0.25\",\"Logger 102|XML_DATA|1793584800000|18|53.5|-0.25\",];", page);
            Assert.Contains("loggers[i].split(\"|\")", page);
        }
    }
}
