// Stand-in for the host program's plug-in interfaces: only what MapForm implements.
using System;
using System.Drawing.Printing;

namespace PrimeWorks.PlugIn
{
    public interface IPlugBI { }

    public interface IHostBI { }

    public class PWStatusBarPanel { }

    public class PWToolBar { }

    public class PWTabPage { }

    public class PlugInPropertiesEventArgs : EventArgs { }

    public interface IPlugInForm
    {
        IPlugBI SourcePlugIn { get; }
        bool CloseAfterCreate { get; }
        PWStatusBarPanel[] StatusBarPanels { get; }
        PWToolBar[] ToolBars { get; }
        PWTabPage[] PropertyPages { get; }
        void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
    }

    public interface IPlugInFormPrinting
    {
        bool EnableFilePrint { get; }
        bool EnableFilePrintPreview { get; }
        void Print();
        void PrintPreview();
        PageSettings PrinterSettings { get; set; }
    }
}
