using System;
using System.Threading;
using System.Windows.Forms;

namespace FIXCap
{
    public partial class frmSplash : Form
    {
        public frmSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The start runs on this thread before any message loop, so the window's messages are
        /// handled here to show the new text at once.
        /// </summary>
        internal void updateText(String myText)
        {
            lblStatus.Text = myText;
            Application.DoEvents();
        }

        internal void fadeIn()
        {
            for (double opacity = 0.0; opacity < 1.0; opacity += 0.1)
            {
                Opacity = opacity;
                Application.DoEvents();
                Thread.Sleep(30);
            }
            Opacity = 1.0;
        }
    }
}
