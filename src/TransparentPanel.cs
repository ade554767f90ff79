/*
 * Panel whose window is created with the MapForm.WS_EX_TRANSPARENT extended style flag added.
 */
using System.Windows.Forms;

namespace Valmebex.Mapping
{
    class TransparentPanel : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Or-ing keeps every extended style the base panel already set.
                cp.ExStyle |= MapForm.WS_EX_TRANSPARENT;
                return cp;
            }
        }
    }
}
