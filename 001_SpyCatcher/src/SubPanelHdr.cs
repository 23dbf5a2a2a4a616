using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    /// <summary>
    /// The breadcrumb header of a sub-page: an icon, the parent page as a link, and the current
    /// page's name. Clicking the link goes back to the parent page.
    /// </summary>
    public class SubPanelHdr : UserControl
    {
        private PictureBox imgLeft;
        private LinkLabel hdrLink;

        public SubPanelHdr()
        {
            this.imgLeft = new PictureBox();
            this.hdrLink = new LinkLabel();
            this.SuspendLayout();
            this.imgLeft.Location = new Point(6, 5);
            this.imgLeft.Size = new Size(32, 32);
            this.imgLeft.SizeMode = PictureBoxSizeMode.CenterImage;
            this.imgLeft.BackColor = Color.Transparent;
            this.hdrLink.Location = new Point(44, 12);
            this.hdrLink.Size = new Size(380, 20);
            this.hdrLink.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.hdrLink.BackColor = Color.Transparent;
            this.hdrLink.Font = new Font("Arial", 9.75F, FontStyle.Bold);
            this.hdrLink.LinkClicked += new LinkLabelLinkClickedEventHandler(hdrLink_LinkClicked);
            this.Controls.Add(this.imgLeft);
            this.Controls.Add(this.hdrLink);
            this.Size = new Size(432, 42);
            this.ResumeLayout(false);
        }

        public Image ImgLeft
        {
            set { imgLeft.Image = value; }
        }

        /// <summary>
        /// Shows "parent > current", with the parent part as the link.
        /// </summary>
        public void SetLinkText(string parent, string current)
        {
            hdrLink.Text = parent + " > " + current;
            hdrLink.LinkArea = new LinkArea(0, parent.Length);
        }

        private void hdrLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (LinkClicked != null)
                LinkClicked(this, e);
        }

        public event LinkLabelLinkClickedEventHandler LinkClicked;
    }
}
