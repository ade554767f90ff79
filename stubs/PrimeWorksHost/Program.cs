// Stand-in for the host program: lists the objects of its database and opens the map plug-in.
using System;
using System.IO;
using System.Windows.Forms;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using Valmebex.Mapping;

namespace PrimeWorksHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string fileName = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.xml");
            Application.Run(new HostForm(DataBase.Load(fileName)));
        }
    }

    class HostForm : Form
    {
        private readonly ListBox m_List = new ListBox { Dock = DockStyle.Left, Width = 200 };
        private readonly TextBox m_NewName = new TextBox { Dock = DockStyle.Bottom };

        public HostForm(DataBase dataBase)
        {
            Text = "PrimeWorks host";
            Width = 1100;
            Height = 720;
            IsMdiContainer = true;
            MapForm.M_AppMainForm = this;
            m_List.Items.AddRange(dataBase.Objects.ToArray());
            m_List.DoubleClick += (s, e) => { if (Selected != null) MapForm.ShowInstance(dataBase, Selected, null, null); };
            m_List.Click += (s, e) => Selected?.RaiseLoggerClicked();
            m_List.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && Selected != null)
                {
                    Selected.RaiseDragStart();
                    m_List.DoDragDrop(Selected, DragDropEffects.Move | DragDropEffects.Copy);
                }
            };

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem objectMenu = new ToolStripMenuItem("Object");
            objectMenu.DropDownItems.Add("Delete", null, (s, e) => { PWObject pwObject = Selected; dataBase.Remove(pwObject); m_List.Items.Remove(pwObject); });
            objectMenu.DropDownItems.Add("Rename to the name typed below", null, (s, e) => { dataBase.Rename(Selected, m_NewName.Text); m_List.Items[m_List.SelectedIndex] = Selected; });
            objectMenu.DropDownItems.Add("Add alarm", null, (s, e) => dataBase.AddAlarm(Selected, 90));
            ToolStripMenuItem mapMenu = new ToolStripMenuItem("Map");
            mapMenu.DropDownItems.Add("Print", null, (s, e) => (ActiveMdiChild as IPlugInFormPrinting)?.Print());
            mapMenu.DropDownItems.Add("Print preview", null, (s, e) => (ActiveMdiChild as IPlugInFormPrinting)?.PrintPreview());
            menu.Items.Add(objectMenu);
            menu.Items.Add(mapMenu);
            MainMenuStrip = menu;
            Controls.Add(m_List);
            Controls.Add(m_NewName);
            Controls.Add(menu);
        }

        private PWObject Selected
        {
            get { return m_List.SelectedItem as PWObject; }
        }
    }
}
