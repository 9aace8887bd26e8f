// Stand-in for WPFOpenGLLib.OpenGLUserControl, the panorama renderer of the component library
// (an OpenGL engine, not available): a WinForms control that draws the panorama image flat,
// stretched over the control.
using System.Drawing;
using System.Windows.Forms;

namespace WPFOpenGLLib
{
    public class OpenGLUserControl : UserControl
    {
        private Image image;

        public OpenGLUserControl(string imagePath)
        {
            this.image = Image.FromFile(imagePath);
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawImage(this.image, this.ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }
            base.Dispose(disposing);
        }
    }
}
