// Replacement of the maker's ScottsUtils.Components.ScreenSaver: makes a form a screen saver when started with /s.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScottsUtils.Components
{
    public class ScreenSaver
    {
        /// <summary>
        /// How many pixels the mouse may stray from where it first stood before the saver ends.
        /// </summary>
        private const int MouseSlack = 4;

        private Form m_form;
        private Point? m_mouseStart;

        /// <summary>
        /// Started with /s, shows the form borderless over the whole primary screen, without the cursor,
        /// and closes it on a key, a mouse button or a real mouse movement.
        /// </summary>
        public ScreenSaver(Form form)
        {
            m_form = form;

            string[] args = Environment.GetCommandLineArgs();
            if (args.Length < 2 || !args[1].Equals("/s", StringComparison.OrdinalIgnoreCase))
                return;

            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = Screen.PrimaryScreen.Bounds;
            form.TopMost = true;
            Cursor.Hide();

            form.Shown += Form_Shown;
            form.KeyDown += Close;
            form.MouseDown += Close;
            form.MouseMove += Form_MouseMove;
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            // Takes the keyboard, so that a key press reaches the saver.
            m_form.Activate();
        }

        private void Close(object sender, EventArgs e)
        {
            m_form.Close();
        }

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_mouseStart == null)
                m_mouseStart = e.Location;
            else if (Math.Abs(e.X - m_mouseStart.Value.X) > MouseSlack || Math.Abs(e.Y - m_mouseStart.Value.Y) > MouseSlack)
                m_form.Close();
        }
    }
}
