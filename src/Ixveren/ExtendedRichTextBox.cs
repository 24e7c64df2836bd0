/*
 * Lets callers suspend drawing of a Windows Forms rich text box while they change it, then put the
 * selection and scroll position back. endUpdate turns redraw off and saves the selection and
 * scrollbar positions in public fields. beginUpdate restores them from those fields, turns redraw
 * on and repaints, so endUpdate must run first or the fields still hold zeros. Mouse-wheel
 * scrolling is replaced by line steps.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Ixveren {
    internal class ExtendedRichTextBox : RichTextBox
    {
        public int savedSelectionStart;
        public int savedSelectionLength;
        private const int SB_HORZ = 0x0;
        private const int SB_VERT = 0x1;
        public int posHorz;
        public int posVert;
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int SB_THUMBPOSITION = 4;
        private const int SB_PAGEBOTTOM = 7;
        private const int WM_SETREDRAW = 0x000B;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int EM_SCROLL = 0x00B5;
        [DllImport("user32.dll")]
        private static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern int GetScrollPos(IntPtr hWnd, int nBar);

        public void beginUpdate()
        {
            Select(savedSelectionStart, savedSelectionLength);
            SetScrollPos(Handle, SB_HORZ, posHorz, true);
            SetScrollPos(Handle, SB_VERT, posVert, true);
            // The low word is the request code and the high word the position, so a saved position
            // of 5 gives 0x50004.
            SendMessage(Handle, WM_HSCROLL, (IntPtr)(SB_THUMBPOSITION + 0x10000 * posHorz), (IntPtr)0);
            SendMessage(Handle, WM_VSCROLL, (IntPtr)(SB_THUMBPOSITION + 0x10000 * posVert), (IntPtr)0);
            SendMessage(Handle, WM_SETREDRAW, (IntPtr)1, (IntPtr)0);
            Refresh();
        }

        public void endUpdate()
        {
            SendMessage(Handle, WM_SETREDRAW, (IntPtr)0, (IntPtr)0);
            savedSelectionStart = SelectionStart;
            savedSelectionLength = SelectionLength;
            posHorz = GetScrollPos(Handle, SB_HORZ);
            posVert = GetScrollPos(Handle, SB_VERT);
        }

        protected override void WndProc(ref Message m)
        {
            // Ctrl+wheel goes to the base control unchanged, keeping its default handling.
            if (m.Msg == WM_MOUSEWHEEL && (ModifierKeys & Keys.Control) != Keys.Control)
            {
                // The wheel delta is the signed high word of wParam. A 120 notch gives three line
                // steps, and a delta under 40 scrolls nothing.
                short scrollAmount = (short)(m.WParam.ToInt64() >> 16);
                for (int k = 0; k < Math.Abs(scrollAmount) / 40; ++k)
                {
                    // EM_SCROLL with 1 scrolls a line down and with 0 a line up, so a negative
                    // delta scrolls down.
                    SendMessage(Handle, EM_SCROLL, scrollAmount < 0 ? (IntPtr)1 : (IntPtr)0, (IntPtr)0);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        public void scrollToPageBottom()
        {
            // Scrolls to the end, then places the caret after the last character with nothing
            // selected.
            SendMessage(Handle, WM_VSCROLL, (IntPtr)SB_PAGEBOTTOM, (IntPtr)0);
            Select(Text.Length, 0);
        }

        public SerializableHashtable viewersProperties = new SerializableHashtable();
        public SerializableHashtable inputDevicesProperties = new SerializableHashtable();
    }
}
