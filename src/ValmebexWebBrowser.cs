/*
 * A WebBrowser subclass whose empty constructor adds nothing beyond the base constructor.
 */
using System.Windows.Forms;

namespace Valmebex.Mapping
{
    class ValmebexWebBrowser : WebBrowser
    {
        public ValmebexWebBrowser()
        {
            
        }
    }
}
