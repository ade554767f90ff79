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
        private DataBase m_DataBase;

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

        public void Dispose()
        {
            MapForm.M_Instance?.Close();
        }

        internal static void WriteSettings(string display, string location)
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrimeWorks.ini"),
                "[BackGroundGISLocation]\ndisplay=" + display + "\nlocation=" + location + "\n");
        }

        private MapForm Open(string name)
        {
            MapForm.ShowInstance(m_DataBase, m_DataBase.GetPWObject(name), null, null);
            Application.DoEvents();
            return MapForm.M_Instance;
        }

        internal static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Runs the action, closing each message box that it shows; returns their texts.
        /// </summary>
        internal static List<string> CloseMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add(box.Text + ": " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)));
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
            Message message = Message.Create(IntPtr.Zero, 0x0201, (IntPtr)1, (IntPtr)0x00C80064);
            Assert.False(filter.PreFilterMessage(ref message));
            Assert.True(panel.Visible);
            message.Msg = 0x0200;
            Assert.False(filter.PreFilterMessage(ref message));
            Assert.False(panel.Visible);
        }
    }
}
