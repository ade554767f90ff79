using System.Windows.Forms;

namespace Valmebex.Mapping
{
    /// <summary>
    /// Sees messages before they are dispatched and hands each mouse move to the map form with
    /// client coordinates and the pressed key.
    /// </summary>
    public class MouseMoveMessageFilter : IMessageFilter
    {
        public enum eKey { none, control, leftButton, middleButton, rightButton, shift }

        private int WM_MOUSEMOVE = 0x0200;

        private MapForm m_MapForm;

        public MouseMoveMessageFilter(MapForm mapForm)
        {
            m_MapForm = mapForm;
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEMOVE)
            {
                // x,y // Cursor position, relative to the client area .
                // LParam: The low-order word specifies the x-coordinate of the cursor. The coordinate is relative to the upper-left corner of the client area. The high-order word specifies the y-coordinate of the cursor. The coordinate is relative to the upper-left corner of the client area. 
                // wParam: Indicates whether various virtual keys are down. This parameter can be one or more of the following values: MK_CONTROL, MK_LBUTTON, MK_MBUTTON, MK_RBUTTON, MK_SHIFT

                // Only the low 32 bits count; in a 64-bit process they may not fit ToInt32.
                int lParam = unchecked((int)m.LParam.ToInt64());
                // Low word is x, high word is y, each signed (negative left of or above the window
                // while the mouse is captured); e.g. lParam 0x00C80064 gives x = 100, y = 200.
                int x = (short)(lParam & 0xffff);
                int y = (short)((lParam >> 16) & 0xffff);

                int wParam = m.WParam.ToInt32();
                eKey key = FromWParam(wParam);

                m_MapForm.OnMouseMove2(x, y, key);
            }
            // Returning false lets the message continue to its target, so this filter only
            // watches.
            return false;
        }

        private eKey FromWParam(int wParam)
        {

            eKey result = eKey.none;

            // Only a single flag maps to a key; any combination of flags yields none.
            switch (wParam)
            {
                // MK constants  http://msdn.microsoft.com/en-us/library/ms646246.aspx
                case 1:
                    result = eKey.leftButton;
                    break;
                case 2:
                    result = eKey.rightButton;
                    break;
                case 4:
                    result = eKey.shift;
                    break;
                case 8:
                    result = eKey.control;
                    break;
                case 16:
                    result = eKey.middleButton;
                    break;


                // Example for multiple keys (MK_LBUTTON + MK_RBUTTON)
                case 3:
                    
                    break;
            }
            return result;
        }
    }
}
