/*
 * Shows one tool row made of an icon, a bold link and a description, exposed as three properties
 * that read and write the child controls directly. Clicks on the link are re-raised as this
 * control's own LinkClicked event.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SpyCatcher
{
    public partial class SCToolPanel : UserControl
    {
        public SCToolPanel()
        {
            InitializeComponent();
        }

        public string LinkText
        {
            get { return toolLink.Text; }
            set { toolLink.Text = value; }
        }

        public string Description
        {
            get { return toolText.Text; }
            set { toolText.Text = value; }
        }

        public Image IconImg
        {
            get { return toolIcon.Image; }
            set { toolIcon.Image = value; }
        }

        // Passthrough for link clicking event
        private void toolLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnLinkClicked(sender, e);
        }

        public event LinkLabelLinkClickedEventHandler LinkClicked;
        protected virtual void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Raised with this panel as sender rather than the inner link label. Nothing happens
            // when no handler is attached.
            if (LinkClicked != null)
                LinkClicked(this, e);
        }
    }
}
