/*
 * Shows the map as a fixed background image, with each placed logger drawn as a dot and label at
 * its stored screen place. A PictureBox fills the left panel, and its Paint handler calls
 * DrawLoggers, so RefreshPage only has to invalidate it for every marker to be redrawn over the
 * image. A dropped logger gets the drop point, in picture box pixels, as its screen place.
 * Printing draws the image at the page margin and then runs the same DrawLoggers, so the printout
 * matches the screen layout.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;

namespace Valmebex.Mapping
{
    /// <summary>
    /// The map shown on a background GIS image: each logger is drawn at its screen place.
    /// </summary>
    public class GISImageMapForm : MapForm
    {
        /// <summary>
        /// Image path relative to the application's base directory; it is also repeated in the load
        /// error message.
        /// </summary>
        private string m_Location;
        private PictureBox m_PictureBox = new PictureBox();

        public GISImageMapForm(IHostBI objHost, DataBase dataBase, IPlugBI plugIn, PWObject pwObject, string location)
            : base(objHost, dataBase, plugIn, pwObject, location)
        {
            m_Location = location;
            m_PictureBox.Dock = DockStyle.Fill;
            // Every invalidation repaints all markers, so alarm colours and labels are current
            // after each refresh.
            m_PictureBox.Paint += (sender, e) => DrawLoggers(e.Graphics);
            splitContainer1.Panel1.Controls.Add(m_PictureBox);
            // Only the logger position serves an image; the web map's navigation is hidden.
            foreach (Control control in panelControls.Controls)
            {
                control.Visible = (control == groupBox2);
            }
            // Moves the one visible group up to label1's top edge, where the hidden controls
            // began.
            groupBox2.Top = label1.Top;
        }

        /// <summary>
        /// The image is loaded once; a window reused for another object keeps it. An image that
        /// cannot be loaded is shown as an error, and the window closes.
        /// </summary>
        public override void Show(IHostBI objHost, DataBase dataBase, IPlugBI objPlugInBrowser, PWObject pwObject)
        {
            string error = null;
            try
            {
                // On failure the Image stays null and the message is kept until the form has been
                // shown.
                m_PictureBox.Image = m_PictureBox.Image ?? Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_Location));
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            // The form is shown even when loading failed, so the error box below is owned by it
            // before Close runs.
            base.Show(objHost, dataBase, objPlugInBrowser, pwObject);
            if (error != null)
            {
                ResourceManager rm = new ResourceManager("Valmebex.Mapping.Language", typeof(MapForm).Assembly);
                MessageBox.Show(this, rm.GetString("srGISImageError") + m_Location + "\n" + error, "Map - Error");
                Close();
            }
        }

        private void DrawLoggers(Graphics graphics)
        {
            foreach (MapLogger mapLogger in m_Map.GetMapLoggers())
            {
                MapLogger.Coordinates coordinates = mapLogger.GetCoordinates();
                // A screen place of 0, 0 means none, so such a logger is not drawn; a logger
                // placed exactly on pixel 0, 0 is treated the same way.
                if (coordinates.m_screenX == 0 && coordinates.m_screenY == 0)
                {
                    continue;
                }
                // A new element is built on each paint, so the alarm state and LCF reflect the
                // logger's latest message.
                MapLoggerElement element = new MapLoggerElement(mapLogger, mapLogger.GetPWObject());
                element.CalculateLastMessageDetails();
                // A 12 by 12 box centred on the point: for (100, 50) it spans 94 to 106 across and
                // 44 to 56 down.
                Rectangle marker = new Rectangle(coordinates.m_screenX - 6, coordinates.m_screenY - 6, 12, 12);
                graphics.FillEllipse(element.IsAlarm() ? Brushes.Red : Brushes.Green, marker);
                if (mapLogger == m_Map.m_SelectedMapLogger)
                {
                    // Inflate(4, 4) grows each side by 4, giving a 20 by 20 box (90, 40 for the
                    // example above), so a blue ring sits around the dot.
                    marker.Inflate(4, 4);
                    using (Pen pen = new Pen(Color.Blue, 3))
                    {
                        graphics.DrawEllipse(pen, marker);
                    }
                }
                // The suffix appears only when the last message has an LCF: name "A1" with LCF
                // "85" gives "A1 LCF 85".
                string lcf = (element.LastMessageLCF() == "") ? "" : " LCF " + element.LastMessageLCF();
                // The label starts 12 pixels right of the centre, 6 past the dot's edge.
                graphics.DrawString(element.GetName() + lcf, Font, Brushes.Black, coordinates.m_screenX + 12, coordinates.m_screenY - 7);
            }
        }

        override protected void OnLoggerAdded(PWObject pwObject, DragEventArgs e)
        {
            base.OnLoggerAdded(pwObject, e);
            // Drag event coordinates are screen coordinates; converting them gives the picture box
            // pixels that DrawLoggers uses. They are written to whichever logger is selected after
            // base.OnLoggerAdded.
            Point point = m_PictureBox.PointToClient(new Point(e.X, e.Y));
            m_Map.m_SelectedMapLogger.GetCoordinates().m_screenX = point.X;
            m_Map.m_SelectedMapLogger.GetCoordinates().m_screenY = point.Y;
            RefreshAll();
        }

        override protected void RefreshPage()
        {
            m_PictureBox.Invalidate();
            CancelWaitcursor();
        }

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument document = new PrintDocument();
            document.PrintPage += (sender, e) =>
            {
                // Moving the origin to the margin corner lets image and markers be drawn at their
                // on-screen pixel coordinates; the image is not scaled to fit the page.
                e.Graphics.TranslateTransform(e.MarginBounds.X, e.MarginBounds.Y);
                e.Graphics.DrawImage(m_PictureBox.Image, 0, 0, m_PictureBox.Image.Width, m_PictureBox.Image.Height);
                DrawLoggers(e.Graphics);
            };
            return document;
        }

        override public void Print()
        {
            // Prints to the printer in the default settings, with no printer choice dialog.
            CreatePrintDocument().Print();
        }

        override public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = CreatePrintDocument();
                dialog.ShowDialog(this);
            }
        }
    }
}
