using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;

namespace Valmebex.Mapping
{
    /// <summary>
    /// The map shown on a web map page in a browser control.
    /// </summary>
    public class WebBrowserMapForm : MapForm
    {
        private string m_ProxyServer;

        public WebBrowserMapForm(IHostBI objHost, DataBase dataBase, IPlugBI plugIn, PWObject pwObject, string proxyServer)
            : base(objHost, dataBase, plugIn, pwObject, proxyServer)
        {
            m_ProxyServer = proxyServer;
        }
    }
}
