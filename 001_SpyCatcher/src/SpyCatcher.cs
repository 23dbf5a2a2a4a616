/*
 * Two classes live here: an installer whose uninstall step removes the program's data files, and a
 * Windows Forms base form that draws its own frame, title bar and caption buttons from images. The
 * form overrides WndProc and sends non-client messages to a set of handlers. NcCalcSize shrinks
 * the client area to fit the frame images and computes the caption and button rectangles.
 * NcHitTest and FindNcHotSpot map pointer positions onto those rectangles, and the mouse handlers
 * move each button between Normal, MouseOver, Pressed and Disabled, calling NcInvalidate so
 * NcPaint redraws the frame. Derived forms must supply every frame and button image through the
 * Set...Images methods before the form processes any message.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration.Install;

namespace SpyCatcher
{
    #region SpyCatcherInstaller
    /// <summary>
    /// RunInstaller(true) lets installer tools that run the assembly's installers find this class
    /// and call its Install and Uninstall overrides.
    /// </summary>
    [RunInstaller(true)]
    public class SpyCatcherInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Designer component container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SpyCatcherInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }
        /// <summary>
        /// Adds nothing beyond the base install; whatever the base records in stateSaver comes back
        /// as savedState in Uninstall.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }//End Install

        /// <summary>
        /// Runs the base uninstall first, then deletes the log file, the update directory and
        /// finally the data folder named by the DataFolder installer parameter. Each deletion sits
        /// in its own empty catch, so a missing or locked item does not stop the later steps. Any
        /// other exception is shown in a message box and swallowed, so the uninstall carries on.
        /// This includes one from the base uninstall, which skips every deletion.
        /// </summary>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            try
            {
                base.Uninstall(savedState);
                // Delete the user application folder.
                string dataPath = Context.Parameters["DataFolder"];
                // The program keeps its files in the data folder itself (Program.AppDataFolder).
                string appDataPath = dataPath;
                string relPath = Properties.Settings.Default.logFileRelativePath;
                // Both relative paths come from application settings and are joined to the data
                // folder; if the DataFolder parameter is absent, dataPath is null, Path.Combine
                // throws ArgumentNullException and control lands in the outer catch.
                string fileName = Path.Combine(appDataPath, relPath);
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception)
                {
                }
                relPath = Properties.Settings.Default.dbUpdateLocalRelativeDir;
                fileName = Path.Combine(appDataPath, relPath);
                try
                {
                    // Recursive, so the update directory goes with everything inside it.
                    Directory.Delete(fileName, true);
                }
                catch (Exception)
                {
                }
                try
                {
                    // Non-recursive: this succeeds only when the folder is already empty, that is
                    // after the log file and update directory are gone and nothing else remains;
                    // otherwise the IOException is swallowed and the folder stays.
                    Directory.Delete(appDataPath);
                }
                catch (Exception)
                {
                }
                try
                {
                    Directory.Delete(dataPath);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error removing application files: "
                    + ex.Message + "  Uninstall will continue.");
            }
        }//End Uninstall

        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The container is disposed only on the Dispose() path; on the finalizer path
            // disposing is false and managed objects are left alone.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        } 

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }//End class SpyCatcherInstaller
    #endregion
  
    #region SkinnedForm
    /// <summary>
    /// Form base class that replaces the standard window frame with images. Derived classes hand
    /// over images and button offsets, and the message handlers below keep the button states, hit
    /// testing and painting in step with the window's size.
    /// </summary>
    public class SkinnedForm : System.Windows.Forms.Form
    {
        #region WinApi
        /// <summary>
        /// Win32 constants, structures and user32.dll imports used by the form's message handlers.
        /// </summary>
        public static class WinApi
        {
            /// <summary>
            /// Message ids that WndProc dispatches on.
            /// </summary>
            public const int WM_ACTIVATE = 0x0006;
            public const int WM_PAINT = 0x000F;
            public const int WM_MOUSEMOVE = 0x0200;
            public const int WM_LBUTTONUP = 0x0202;
            public const int WM_NCCALCSIZE = 0x0083;
            public const int WM_NCHITTEST = 0x0084;
            public const int WM_NCPAINT = 0x0085;
            public const int WM_NCACTIVATE = 0x0086;
            public const int WM_NCMOUSEMOVE = 0x00A0;
            public const int WM_NCLBUTTONDOWN = 0x00A1;
            public const int WM_NCLBUTTONUP = 0x00A2;
            /// <summary>
            /// Hit-test codes: NcHitTest returns them in m.Result, Windows hands them back in
            /// wParam of WM_NCMOUSEMOVE, WM_NCLBUTTONDOWN and WM_NCLBUTTONUP, and capturedBy stores
            /// one of them.
            /// </summary>
            public const int HTNOWHERE = 0;
            public const int HTCAPTION = 2;
            public const int HTMINBUTTON = 8;
            public const int HTMAXBUTTON = 9;
            public const int HTCLOSE = 20;
            public const int HTHELP = 21;
            /// <summary>
            /// SetWindowPos flags; NcInvalidate combines FRAMECHANGED with NOMOVE, NOSIZE, NOZORDER
            /// and NOOWNERZORDER so the window keeps its place and size and only its frame is
            /// recalculated.
            /// </summary>
            public const int SWP_NOSIZE = 0x0001;
            public const int SWP_NOMOVE = 0x0002;
            public const int SWP_NOZORDER = 0x0004;
            public const int SWP_NOREDRAW = 0x0008;
            public const int SWP_NOACTIVATE = 0x0010;
            public const int SWP_FRAMECHANGED = 0x0020; /* The frame changed: send WM_NCCALCSIZE */
            public const int SWP_NOOWNERZORDER = 0x0200;/* Don't do owner Z ordering */
            public const int SWP_NOSENDCHANGING = 0x0400;/* Don't send WM_WINDOWPOSCHANGING */
            public const int SWP_DRAWFRAME = SWP_FRAMECHANGED;
            public const int SWP_NOREPOSITION = SWP_NOOWNERZORDER;
            public const int WA_INACTIVE = 0;
            public const int WA_ACTIVE = 1;
            public const int WA_CLICKACTIVE = 2;

            /// <summary>
            /// Field order matches the Win32 RECT, and C# structs default to sequential layout, so
            /// Marshal can copy it straight to and from the WM_NCCALCSIZE lParam pointer.
            /// </summary>
            public struct RECT
            {
                public int left;
                public int top;
                public int right;
                public int bottom;
            }

            /// <summary>
            /// Block that lParam points at when WM_NCCALCSIZE's wParam is nonzero; only rgrc0, the
            /// proposed window rectangle that becomes the client rectangle, is changed here, and
            /// lppos is carried through untouched.
            /// </summary>
            public struct NCCALCSIZE_PARAMS
            {
                public RECT rgrc0; public RECT rgrc1; public RECT rgrc2;
                public IntPtr lppos;
            }

            /// <summary>
            /// Called by NcInvalidate with zero position and size, which the NOMOVE and NOSIZE
            /// flags tell Windows to ignore.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            public static extern IntPtr SetWindowPos(IntPtr hWnd,
                IntPtr hWndInsertAfter, int X, int Y, int cx, int cy,
                uint uFlags);

            /// <summary>
            /// Returns a DC for the whole window, frame included, so NcPaint can draw outside the
            /// client area; each DC must be handed back through ReleaseDC.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
            public static extern IntPtr GetWindowDC(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
            public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

            /// <summary>
            /// Keeps the low 16 bits and reads them as a signed short, so points left of the
            /// primary screen come out negative: lParam 0x0064FFF6 gives -10.
            /// </summary>
            public static int GET_X_LPARAM(IntPtr lParam)
            {
                int val = lParam.ToInt32() & 0xFFFF;
                return (short)val;
            }
            /// <summary>
            /// SWP_NOACTIVATE has the value 16, so the shift brings the high word down, again read
            /// as signed: lParam 0x0064FFF6 gives 100.
            /// </summary>
            public static int GET_Y_LPARAM(IntPtr lParam)
            {
                int val = lParam.ToInt32(); val = (val >> SWP_NOACTIVATE) & 0xFFFF;
                return (short)val;
            }
        }//End class WinApi
        #endregion
        #region Declarations
        /// <summary>
        /// Disabled is set by NcActivate while the window is inactive, MouseOver while the pointer
        /// hovers, and Pressed while the left button is held with capture.
        /// </summary>
        enum NCButtonState { Normal, Pressed, MouseOver, Disabled };
        /// <summary>
        /// Caches a true result of IsInitialized so the image checks run only until they first
        /// pass.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Inset of captionRect from the window's left, top and right edges; read only in
        /// NcCalcSize, so a new value takes effect at the next WM_NCCALCSIZE.
        /// </summary>
        private int borderThickness = 4;
        /// <summary>
        /// Set on WM_ACTIVATE so the next message through WndProc triggers one NcInvalidate.
        /// </summary>
        private bool justReceivedActivate;
        /// <summary>
        /// Hit-test code of the button pressed when NcLButtonDown took mouse capture; reset to
        /// HTNOWHERE on release or activation change.
        /// </summary>
        protected int capturedBy;
        /// <summary>
        /// Outer window size from the last WM_NCCALCSIZE, seeded from Width and Height in the
        /// constructor; all frame painting and button positions are measured from these.
        /// </summary>
        private int useWidth;
        private int useHeight;
        /// <summary>
        /// Frame pieces: the top-left height, bottom-left height and side widths set the client
        /// inset in CalcClientFromWindowRect, so they set the frame's thickness.
        /// </summary>
        protected Image topLeftImg;
        protected Image topMidImg;
        protected Image topRightImg;
        protected Image leftImg;
        protected Image rightImg;
        protected Image botLeftImg;
        protected Image botMidImg;
        protected Image botRightImg;
        /// <summary>
        /// Four images per button, one for each NCButtonState; the restoreBox set replaces the
        /// maxBox set while the window is maximized.
        /// </summary>
        protected Image closeBox;
        protected Image closeBox_pressed;
        protected Image closeBox_over;
        protected Image closeBox_disabled;
        protected Image minBox;
        protected Image minBox_pressed;
        protected Image minBox_over;
        protected Image minBox_disabled;
        protected Image maxBox;
        protected Image maxBox_pressed;
        protected Image maxBox_over;
        protected Image maxBox_disabled;
        protected Image restoreBox;
        protected Image restoreBox_pressed;
        protected Image restoreBox_over;
        protected Image restoreBox_disabled;
        protected Image helpBtn;
        protected Image helpBtn_pressed;
        protected Image helpBtn_over;
        protected Image helpBtn_disabled;
        /// <summary>
        /// Region in window coordinates that FindNcHotSpot treats as caption or button; points
        /// outside it go to the base hit test.
        /// </summary>
        private System.Drawing.Rectangle captionRect;
        /// <summary>
        /// The X offset is added to useWidth, so a negative X places a button that many pixels left
        /// of the right window edge, while Y counts from the top: useWidth 400 and closeBoxOffset
        /// (-30, 6) put the close box at (370, 6).
        /// </summary>
        protected Point closeBoxOffset;
        private System.Drawing.Rectangle closeBoxRect;
        private NCButtonState closeBoxState;
        protected Point minBoxOffset;
        private System.Drawing.Rectangle minBoxRect;
        private NCButtonState minBoxState;
        protected Point maxBoxOffset;
        private System.Drawing.Rectangle maxBoxRect;
        private NCButtonState maxBoxState;
        protected Point helpBtnOffset;
        private System.Drawing.Rectangle helpBtnRect;
        private NCButtonState helpBtnState;
        private System.ComponentModel.IContainer components;
        #endregion
        #region Shared code
        public SkinnedForm()
        {
            InitializeComponent();

            // Starting values for painting until the first WM_NCCALCSIZE replaces them with the
            // real window size.
            useWidth = this.Width;
            useHeight = this.Height;
        }
        #region Private interface for derived classes

        /// <summary>Set the images used for close box.</summary>
        public void SetCloseBoxImages(Image normal, Image pressed, Image mouseOver, Image disabled)
        {
            // Stores the references as given; a null leaves IsInitialized false, so WndProc keeps
            // dropping messages.
            closeBox = normal;
            closeBox_pressed = pressed;
            closeBox_over = mouseOver;
            closeBox_disabled = disabled;
        }
        /// <summary>Set the images used for minimize box.</summary>
        public void SetMinBoxImages(Image normal, Image pressed, Image mouseOver, Image disabled)
        {
            minBox = normal;
            minBox_pressed = pressed;
            minBox_over = mouseOver;
            minBox_disabled = disabled;
        }
        /// <summary>Set the images used for maximize box.</summary>
        public void SetMaxBoxImages(Image normal, Image pressed, Image mouseOver, Image disabled)
        {
            maxBox = normal;
            maxBox_pressed = pressed;
            maxBox_over = mouseOver;
            maxBox_disabled = disabled;
        }
        /// <summary>Set the images used for restore box.</summary>
        public void SetRestoreBoxImages(Image normal, Image pressed, Image mouseOver, Image disabled)
        {
            restoreBox = normal;
            restoreBox_pressed = pressed;
            restoreBox_over = mouseOver;
            restoreBox_disabled = disabled;
        }
        /// <summary>Set the images used for help button box.</summary>
        public void SetHelpButtonImages(Image normal, Image pressed, Image mouseOver, Image disabled)
        {
            helpBtn = normal;
            helpBtn_pressed = pressed;
            helpBtn_over = mouseOver;
            helpBtn_disabled = disabled;
        }
        /// <summary>Set the images used for frame.</summary>
        public void SetFrameImages(Image topLeft, Image topMid, Image topRight,
            Image leftSide, Image rightSide, Image botLeft, Image botMid,
            Image botRight)
        {
            topLeftImg = topLeft; ;
            topMidImg = topMid;
            topRightImg = topRight;
            leftImg = leftSide;
            rightImg = rightSide;
            botLeftImg = botLeft;
            botMidImg = botMid;
            botRightImg = botRight;
            // CalcMinSize reads all eight frame images, so none may be null when this method is
            // called.
            CalcMinSize();
        }
        /// <summary>
        /// Raises MinimumSize so the frame images always fit: the width is the wider of the top and
        /// bottom rows and the height the taller of the left and right columns. With top row
        /// 40+10+50=100, bottom row 8+10+8=26 and an existing MinimumSize of (150, 0), the width
        /// stays 150. The height becomes the larger column sum.
        /// </summary>
        private void CalcMinSize()
        {
            // Set the minimum height and width of the original window
            int topSize = topLeftImg.Width + topMidImg.Width + topRightImg.Width;
            int botSize = botLeftImg.Width + botMidImg.Width + botRightImg.Width;
            int minWidth = topSize > botSize ? topSize : botSize;
            int leftSize = topLeftImg.Height + leftImg.Height + botLeftImg.Height;
            int rightSize = topRightImg.Height + rightImg.Height + botRightImg.Height;
            int minHeight = leftSize > rightSize ? leftSize : rightSize;
            minWidth = minWidth > this.MinimumSize.Width ? minWidth : this.MinimumSize.Width;
            minHeight = minHeight > this.MinimumSize.Height ? minHeight : this.MinimumSize.Height;
            this.MinimumSize = new Size(minWidth, minHeight);
        }
        #endregion
        #endregion
        #region WndProc
        protected override void WndProc(ref Message m)
        {
            // Until every one of the 28 images is set, return before anything else, so no message
            // reaches base.WndProc either.
            if (!IsInitialized)
                return;
            // A pending WM_ACTIVATE refresh runs here, before the current message is dispatched.
            if (justReceivedActivate)
            {
                justReceivedActivate = false;
                NcInvalidate();
            }
            // Each handler reports whether the base form should still process the message; false
            // means the handler has supplied m.Result itself.
            bool doBaseWndProc = true;

            switch (m.Msg)
            {
                case WinApi.WM_NCPAINT:
                {
                    NcPaint(ref m);
                    doBaseWndProc = false;
                }
                break;
                case WinApi.WM_NCHITTEST:
                {
                    doBaseWndProc = NcHitTest(ref m);
                }
                break;
                // The base never sees WM_NCCALCSIZE, so the standard frame size never applies; the
                // client area is always inset by the frame images.
                case WinApi.WM_NCCALCSIZE:
                {
                    NcCalcSize(ref m);
                    doBaseWndProc = false;
                }
                break;
                case WinApi.WM_NCMOUSEMOVE:
                {
                    doBaseWndProc = NcMouseMove(ref m);
                }
                break;
                case WinApi.WM_MOUSEMOVE:
                {
                    // WM_MOUSEMOVE and WM_LBUTTONUP are client-area messages; they concern caption
                    // buttons only while NcLButtonDown holds capture, and otherwise go straight to
                    // the base.
                    if (Capture == false)
                        break;
                    doBaseWndProc = CapturedMouseMove(ref m);
                }
                break;
                case WinApi.WM_NCLBUTTONDOWN:
                {
                    doBaseWndProc = NcLButtonDown(ref m);
                }
                break;
                case WinApi.WM_NCLBUTTONUP:
                {
                    doBaseWndProc = NcLButtonUp(ref m);
                }
                break;
                case WinApi.WM_LBUTTONUP:
                {
                    if (Capture == false)
                        break;
                    doBaseWndProc = CapturedLButtonUp(ref m);
                }
                break;
                case WinApi.WM_NCACTIVATE:
                {
                    doBaseWndProc = NcActivate(ref m);
                }
                break;

                case WinApi.WM_PAINT:
                {
                    doBaseWndProc = WmPaint(ref m);
                }
                break;

                case WinApi.WM_ACTIVATE:
                {
                    // WmActivate always returns true, so the base still handles activation; the
                    // flag makes the next message repaint the frame.
                    doBaseWndProc = WmActivate(ref m);
                    justReceivedActivate = true;
                }
                break;
            }
            if (doBaseWndProc)
                base.WndProc(ref m);
        }//End WndProc
        #region WndProc Helper Functions
        /// <summary>
        /// Client-area painting is left entirely to the base form.
        /// </summary>
        private bool WmPaint(ref Message m)
        {
            return true;
        }//End WmPaint
        
        /// <summary>
        /// Draws the frame through a whole-window DC wrapped in a Graphics; the finally block
        /// releases the DC and disposes the Graphics even if a paint call throws.
        /// </summary>
        private void NcPaint(ref Message m)
        {
            // Paint the non client area elements with gdi+.
            // HDC.
            IntPtr hdc = WinApi.GetWindowDC(m.HWnd);
            Graphics g = Graphics.FromHdc(hdc);
            try
            {
                // Repaint everything (title, frame/sizing borders).
                if ((int)m.WParam == 0x1)
                {
                    // Whether wParam is 1 or a region handle, the same four parts are painted over
                    // the whole frame.
                    PaintTitleBar(g);
                    PaintBottom(g);
                    PaintLeft(g);
                    PaintRight(g);
                }
                else
                {
                    PaintTitleBar(g);
                    PaintBottom(g);
                    PaintLeft(g);
                    PaintRight(g);
                }
                m.Result = (IntPtr)0;
            }
            finally
            {
                // Release the DC.
                WinApi.ReleaseDC(m.HWnd, hdc);
                if (g != null)
                    g.Dispose();
            }
        }//End NcPaint
        
        /// <summary>
        /// Converts the screen coordinates in lParam to window coordinates by subtracting Left and
        /// Top: screen (520, 110) with the window at (500, 100) gives (20, 10). Inside captionRect
        /// the hit code goes into m.Result and the base is skipped, so HTCAPTION lets Windows drag
        /// the window from there. Outside it, the base hit test answers, which covers the sizing
        /// borders.
        /// </summary>
        private bool NcHitTest(ref Message m)
        {
            // Screen coordinates.
            int x = WinApi.GET_X_LPARAM(m.LParam);
            int y = WinApi.GET_Y_LPARAM(m.LParam);
            // Window coordinates.
            x = x - this.Left;
            y = y - this.Top;
            Point pt = new Point(x, y);
            // Check for mouse hit to real window area.
            int hotSpot;
            if (FindNcHotSpot(pt, out hotSpot))
            {
                m.Result = (IntPtr)hotSpot;
                return false;
            }
            return true;
        }//End NcHitTest

        /// <summary>
        /// With wParam zero, lParam points at one RECT; otherwise at NCCALCSIZE_PARAMS, whose first
        /// rectangle is used. Either way the window rectangle is shrunk to the client rectangle and
        /// written back with result 0. The caption and button rectangles are then rebuilt from the
        /// new useWidth, so every resize moves the buttons with the right edge.
        /// </summary>
        private void NcCalcSize(ref Message m)
        {
            // Return default values if no info provided.
            if (m.WParam == (IntPtr)0)
            {
                // Resize the RECT to be the same as the default.
                WinApi.RECT r = (WinApi.RECT)Marshal.PtrToStructure
                        (m.LParam, typeof(WinApi.RECT));
                CalcClientFromWindowRect(ref r);
                Marshal.StructureToPtr(r, m.LParam, true);
                m.Result = (IntPtr)0;
            }
            else
            {
                // Resize client area back to window area then
                // the work area is equal to the client area.
                WinApi.NCCALCSIZE_PARAMS c =
                    (WinApi.NCCALCSIZE_PARAMS)Marshal.PtrToStructure
                        (m.LParam, typeof(WinApi.NCCALCSIZE_PARAMS));
                WinApi.RECT r = c.rgrc0;
                CalcClientFromWindowRect(ref r);
                c.rgrc0 = r;
                Marshal.StructureToPtr(c, m.LParam, true);
                m.Result = (IntPtr)0;
            }
            // The caption starts and ends borderThickness in from the frame's edges, leaving them
            // to the base hit test, and ends where the client area begins.
            captionRect = new System.Drawing.Rectangle
                (borderThickness, borderThickness,
                useWidth - 2 * borderThickness, topLeftImg.Height - borderThickness);
            closeBoxRect = new System.Drawing.Rectangle
                (useWidth + closeBoxOffset.X,
                closeBoxOffset.Y, closeBox.Width, closeBox.Height);
            // The minimize and maximize rectangles are refreshed only while their boxes are
            // enabled; FindNcHotSpot and PaintTitleBar check the same properties, so an old
            // rectangle is never used.
            if (this.MinimizeBox == true)
            {
                minBoxRect = new System.Drawing.Rectangle
                    (useWidth + minBoxOffset.X,
                    minBoxOffset.Y, minBox.Width, minBox.Height);
            }
            if (this.MaximizeBox == true)
            {
                maxBoxRect = new System.Drawing.Rectangle
                    (useWidth + maxBoxOffset.X,
                    maxBoxOffset.Y, maxBox.Width, maxBox.Height);
            }
            helpBtnRect = new System.Drawing.Rectangle
                (useWidth + helpBtnOffset.X,
                helpBtnOffset.Y, helpBtn.Width, helpBtn.Height);
        }//End NcCalcSize

        /// <summary>
        /// Records the outer size, then insets the rectangle by the frame image sizes. Window (100,
        /// 100, 500, 400) with top 30, bottom 8 and sides 6 gives useWidth 400, useHeight 300 and
        /// client (106, 130, 494, 392).
        /// </summary>
        private void CalcClientFromWindowRect(ref SkinnedForm.WinApi.RECT r)
        {
            useWidth = r.right - r.left;
            useHeight = r.bottom - r.top;
            int topHeight = topLeftImg.Height;
            int botHeight = botLeftImg.Height;
            int rightWidth = rightImg.Width;
            int leftWidth = leftImg.Width;
            // Window client area.
            r.top += topHeight;
            r.bottom -= botHeight;
            r.left += leftWidth;
            r.right -= rightWidth;
        }
        
        /// <summary>
        /// wParam holds the hit code that NcHitTest supplied; when HandleMouseMove reports a button
        /// handled, the base is skipped.
        /// </summary>
        private bool NcMouseMove(ref Message m)
        {
            int value = (int)m.WParam;
            if (HandleMouseMove(value))
                return false;
            return true;
        }//End NcMouseMove

        /// <summary>
        /// Under capture lParam is in client coordinates, so it is shifted to window coordinates
        /// before hit testing; only points inside captionRect reach HandleMouseMove, and the
        /// message never goes to the base.
        /// </summary>
        private bool CapturedMouseMove(ref Message m)
        {
            int x = WinApi.GET_X_LPARAM(m.LParam);
            int y = WinApi.GET_Y_LPARAM(m.LParam);
            Point pt = ClientToWindowCoords(new Point(x, y));
            int hotSpot;
            if (FindNcHotSpot(pt, out hotSpot))
            {
                HandleMouseMove(hotSpot);
            }
            m.Result = (System.IntPtr)0;	// Don't do this msg.
            return false;
        }//End CapturedMouseMove

        /// <summary>
        /// Returns true when a caption button took the move and the base must be skipped. While
        /// captured, only the captured button changes, between Pressed and Normal. Pressing close
        /// and dragging off sets Normal, dragging back sets Pressed again, and HandleLButtonUp acts
        /// only if the release happens over it.
        /// </summary>
        private bool HandleMouseMove(int hotSpot)
        {
            bool deferPaint = false;
            bool needRefresh = false;
            if (Capture == true)
            {
                switch (capturedBy)
                {
                    case WinApi.HTMAXBUTTON:
                    {
                        if (maxBoxState == NCButtonState.Pressed && hotSpot != WinApi.HTMAXBUTTON)
                        {
                            maxBoxState = NCButtonState.Normal;
                            needRefresh = true;
                        }
                        else if (maxBoxState == NCButtonState.Normal && hotSpot == WinApi.HTMAXBUTTON)
                        {
                            maxBoxState = NCButtonState.Pressed;
                            needRefresh = true;
                        }
                        deferPaint = true;
                    }
                    break;
                    case WinApi.HTMINBUTTON:
                    {
                        if (minBoxState == NCButtonState.Pressed && hotSpot != WinApi.HTMINBUTTON)
                        {
                            minBoxState = NCButtonState.Normal;
                            needRefresh = true;
                        }
                        else if (minBoxState == NCButtonState.Normal && hotSpot == WinApi.HTMINBUTTON)
                        {
                            minBoxState = NCButtonState.Pressed;
                            needRefresh = true;
                        }
                        deferPaint = true;
                    }
                    break;
                    case WinApi.HTCLOSE:
                    {
                        if (closeBoxState == NCButtonState.Pressed && hotSpot != WinApi.HTCLOSE)
                        {
                            closeBoxState = NCButtonState.Normal;
                            needRefresh = true;
                        }
                        else if (closeBoxState == NCButtonState.Normal && hotSpot == WinApi.HTCLOSE)
                        {
                            closeBoxState = NCButtonState.Pressed;
                            needRefresh = true;
                        }
                        deferPaint = true;
                    }
                    break;
                    case WinApi.HTHELP:
                    {
                        if (helpBtnState == NCButtonState.Pressed && hotSpot != WinApi.HTHELP)
                        {
                            helpBtnState = NCButtonState.Normal;
                            needRefresh = true;
                        }
                        else if (helpBtnState == NCButtonState.Normal && hotSpot == WinApi.HTHELP)
                        {
                            helpBtnState = NCButtonState.Pressed;
                            needRefresh = true;
                        }
                        deferPaint = true;
                    }
                    break;
                    // Caption drags and any other captured code return false.
                    case WinApi.HTCAPTION:
                    {
                        deferPaint = false;
                    }
                    break;
                }
                if (needRefresh == true)
                    NcInvalidate();
                return deferPaint;
            }
            // Without capture, the hovered button goes from Normal to MouseOver; a Disabled or
            // Pressed button keeps its state.
            int value = hotSpot;
            switch (value)
            {
                case WinApi.HTCLOSE:
                    {
                        if (closeBoxState == NCButtonState.Normal)
                        {
                            closeBoxState = NCButtonState.MouseOver;
                            needRefresh = true;
                        }
                        deferPaint = true;
                    }
                    break;
                case WinApi.HTMINBUTTON:
                    {
                        // A hidden box never gets MouseOver and leaves deferPaint false, so its
                        // hit code falls through to the base.
                        if (this.MinimizeBox == true)
                        {
                            if (minBoxState == NCButtonState.Normal)
                            {
                                minBoxState = NCButtonState.MouseOver;
                                needRefresh = true;
                            }
                            deferPaint = true;
                        }
                    }
                    break;
                case WinApi.HTMAXBUTTON:
                    {
                        if (this.MaximizeBox == true)
                        {
                            if (maxBoxState == NCButtonState.Normal)
                            {
                                maxBoxState = NCButtonState.MouseOver;
                                needRefresh = true;
                            }
                            deferPaint = true;
                        }
                    }
                    break;
                case WinApi.HTHELP:
                    {
                        if (helpBtnState == NCButtonState.Normal)
                        {
                            helpBtnState = NCButtonState.MouseOver;
                            needRefresh = true;
                         }
                        deferPaint = true;
                    }
                    break;
                case WinApi.HTCAPTION:
                    break;
            }
            // Clears hover from every button the pointer has left: moving from close to minimize
            // sets close to Normal and minimize to MouseOver, with one NcInvalidate at the end.
            if (minBoxState == NCButtonState.MouseOver &&
                hotSpot != WinApi.HTMINBUTTON)
            {
                minBoxState = NCButtonState.Normal;
                needRefresh = true;
            }
            if (closeBoxState == NCButtonState.MouseOver &&
                hotSpot != WinApi.HTCLOSE)
            {
                closeBoxState = NCButtonState.Normal;
                needRefresh = true;
            }
            if (maxBoxState == NCButtonState.MouseOver &&
                hotSpot != WinApi.HTMAXBUTTON)
            {
                maxBoxState = NCButtonState.Normal;
                needRefresh = true;
            }
            if (helpBtnState == NCButtonState.MouseOver &&
                hotSpot != WinApi.HTHELP)
            {
                helpBtnState = NCButtonState.Normal;
                needRefresh = true;
            }
            if (needRefresh == true)
                NcInvalidate();
            return deferPaint;   // Yield to base class if subclass didn't handle
        }//End HandleMouseMove

        /// <summary>
        /// Pressing one of the four buttons marks it Pressed, repaints and takes capture. Any other
        /// code, such as HTCAPTION, returns true so the base handles the press, for example
        /// starting a drag.
        /// </summary>
        private bool NcLButtonDown(ref Message m)
        {
            bool retVal = true;
            int value = (int)m.WParam;
            if (value == WinApi.HTCLOSE)
            {
                closeBoxState = NCButtonState.Pressed;
                NcInvalidate();
                retVal = false;	// Don't do anything else.
            }
            else if (value == WinApi.HTMINBUTTON)
            {
                minBoxState = NCButtonState.Pressed;
                NcInvalidate();
                retVal = false;	// Don't do anything else.
            }
            else if (value == WinApi.HTMAXBUTTON)
            {
                maxBoxState = NCButtonState.Pressed;
                NcInvalidate();
                retVal = false;	// Don't do anything else.
            }
            else if (value == WinApi.HTHELP)
            {
                helpBtnState = NCButtonState.Pressed;
                NcInvalidate();
                retVal = false;	// Don't do anything else.
            }
            m.Result = (System.IntPtr)0;	// Don't do this msg.
            if (retVal == false)
            {
                // Capture turns later moves and the release into client WM_MOUSEMOVE and
                // WM_LBUTTONUP messages, which CapturedMouseMove and CapturedLButtonUp handle;
                // capturedBy remembers which button started it.
                Capture = true;
                capturedBy = value;
            }
            return retVal;	// don't yield to base class if subclass handled
        }//End NcLButtonDown

        /// <summary>
        /// HandleLButtonUp acts only while capture is held, so without capture this returns true
        /// and the base handles the release.
        /// </summary>
        private bool NcLButtonUp(ref Message m)
        {
            int value = (int)m.WParam;
            if (HandleLButtonUp(value))
            {
                m.Result = (System.IntPtr)0;
                return false;   // don't yield to base class if subclass handled
            }
            return true;
        }//End NcLButtonUp

        /// <summary>
        /// Converts the client-relative release point to window coordinates like CapturedMouseMove;
        /// only releases inside captionRect reach HandleLButtonUp, and the base never sees the
        /// message.
        /// </summary>
        private bool CapturedLButtonUp(ref Message m)
        {
            int x = WinApi.GET_X_LPARAM(m.LParam);
            int y = WinApi.GET_Y_LPARAM(m.LParam);
            Point pt = ClientToWindowCoords(new Point(x, y));
            int hotSpot;
            if (FindNcHotSpot(pt, out hotSpot))
            {
                HandleLButtonUp(hotSpot);
            }
            m.Result = (System.IntPtr)0;	// Don't do this msg.
            return false;
        }//End CapturedLButtonUp

        /// <summary>
        /// Runs a button's action only if the release lands on the button that started capture,
        /// then returns every Pressed button to Normal and ends capture. Returns true only when an
        /// action ran.
        /// </summary>
        private bool HandleLButtonUp(int hotSpot)
        {
            bool retVal = false;
            if (Capture == true)	// This window has the mouse captured.
            {
                switch (capturedBy)
                {
                    case WinApi.HTCLOSE:
                        {
                            if (hotSpot == WinApi.HTCLOSE)
                            {
                                retVal = true;	// Subclass don't yield to base class.
                                // Close runs while capture is still set; the reset steps below run
                                // after it returns.
                                Close();
                            }

                        }
                        break;
                    case WinApi.HTMINBUTTON:
                        {
                            if (hotSpot == WinApi.HTMINBUTTON)
                            {
                                retVal = true;	// Subclass don't yield to base class.
                                this.WindowState = FormWindowState.Minimized;
                            }
                        }
                        break;
                    case WinApi.HTMAXBUTTON:
                        {
                            if (hotSpot == WinApi.HTMAXBUTTON)
                            {
                                retVal = true;	// Subclass don't yield to base class.
                                // Toggles between Maximized and Normal; PaintTitleBar then chooses
                                // restore or maximize images from the new WindowState.
                                if (this.WindowState == FormWindowState.Maximized)
                                    this.WindowState = FormWindowState.Normal;
                                else
                                    this.WindowState = FormWindowState.Maximized;
                            }
                        }
                        break;
                    case WinApi.HTHELP:
                        {
                            if (hotSpot == WinApi.HTHELP)
                            {
                                retVal = true;	// Subclass don't yield to base class.
                                // Raises the form's HelpButtonClicked event; the Cancel flag on
                                // the event arguments is not read afterwards.
                                this.OnHelpButtonClicked
                                      (new System.ComponentModel.CancelEventArgs());
                            }
                        }
                        break;
                    case WinApi.HTCAPTION:
                        {
                        }
                        break;
                }
                if (closeBoxState == NCButtonState.Pressed)
                {
                    closeBoxState = NCButtonState.Normal;
                    NcInvalidate();
                }
                // Minimize and maximize are reset only while their boxes are enabled.
                if (minBoxState == NCButtonState.Pressed && this.MinimizeBox == true)
                {
                    minBoxState = NCButtonState.Normal;
                    NcInvalidate();
                }
                if (maxBoxState == NCButtonState.Pressed && this.MaximizeBox == true)
                {
                    maxBoxState = NCButtonState.Normal;
                    NcInvalidate();
                }
                if (helpBtnState == NCButtonState.Pressed)
                {
                    helpBtnState = NCButtonState.Normal;
                    NcInvalidate();
                }
                capturedBy = WinApi.HTNOWHERE;
                Capture = false;
            }
            return retVal;
        }//End HandleLButtonUp

        /// <summary>
        /// Nonzero wParam means the window is becoming active: buttons go to Normal and the base is
        /// skipped. Otherwise they go to Disabled and the base runs, replacing the result. Either
        /// way capture is dropped so no button stays pressed across an activation change.
        /// </summary>
        private bool NcActivate(ref Message m)
        {
            bool retVal = true;
            bool isActive = m.WParam != (IntPtr)0;
            if (isActive)
            {
                minBoxState = NCButtonState.Normal;
                closeBoxState = NCButtonState.Normal;
                maxBoxState = NCButtonState.Normal;
                helpBtnState = NCButtonState.Normal;
                retVal = false;
            }
            else
            {
                minBoxState = NCButtonState.Disabled;
                closeBoxState = NCButtonState.Disabled;
                maxBoxState = NCButtonState.Disabled;
                helpBtnState = NCButtonState.Disabled;
                retVal = true;
            }
            m.Result = (System.IntPtr)0;	// Don't do this msg.
            if (Capture == true)
            {
                Capture = false;
                capturedBy = WinApi.HTNOWHERE;
            }
            NcInvalidate();
            return retVal;
        }//End NcActivate

        /// <summary>
        /// Activation is left to the base form; WndProc uses the message only to schedule a frame
        /// refresh.
        /// </summary>
        private bool WmActivate(ref Message m)
        {
            return true;
        }//End WmActivate
        #endregion
        #region Helper Functions
        /// <summary>
        /// SWP_FRAMECHANGED makes Windows send WM_NCCALCSIZE, which rebuilds the button rectangles,
        /// and repaint the frame; this is how each state change reaches the screen.
        /// </summary>
        private void NcInvalidate()
        {
            uint flags = (uint)(WinApi.SWP_FRAMECHANGED | WinApi.SWP_NOMOVE |
                          WinApi.SWP_NOSIZE | WinApi.SWP_NOZORDER | 
                          WinApi.SWP_NOOWNERZORDER);
            WinApi.SetWindowPos(Handle, (IntPtr)0, 0, 0, 0, 0, flags);
        }//End NcInvalidate

        /// <summary>
        /// Draws the left corner at 0, tiles the middle from x2 through x3, then draws the right
        /// corner at x3 over the middle's last column. With useWidth 400, corners 40 and 50 wide,
        /// x2 is 40, x3 is 350 and the tile is 311 wide. The buttons are drawn last, over the bar.
        /// </summary>
        private void PaintTitleBar(Graphics g)
        {
            int x = 0;
            int x2 = x + topLeftImg.Width;
            // x3 is actually right side, since the width is counted
            // starting from x2, we actually need to add the left portion
            // of the untiled middle of the image, to get a rect whose
            // right edge corresponds to the right edge of the image.
            int x3 = useWidth - topRightImg.Width;
            g.DrawImage(topLeftImg, x, 0);
            // Tile wrap mode makes DrawImage repeat topMidImg across tBounds instead of stretching
            // it.
            System.Drawing.Imaging.ImageAttributes iAttrs = new System.Drawing.Imaging.ImageAttributes();
            iAttrs.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);

            System.Drawing.Rectangle tBounds = new System.Drawing.Rectangle
                (x2, 0, x3 - x2 + 1, topMidImg.Height);
            g.DrawImage(topMidImg, tBounds, 0, 0,
            topMidImg.Width, topMidImg.Height, GraphicsUnit.Pixel, iAttrs);
            iAttrs.Dispose();

            g.DrawImage(topRightImg, x3, 0);

            switch (closeBoxState)
            {
                case NCButtonState.Pressed:
                    g.DrawImage(closeBox_pressed, closeBoxRect);
                    break;
                case NCButtonState.Normal:
                    g.DrawImage(closeBox, closeBoxRect);
                    break;
                case NCButtonState.MouseOver:
                    g.DrawImage(closeBox_over, closeBoxRect);
                    break;
                case NCButtonState.Disabled:
                    g.DrawImage(closeBox_disabled, closeBoxRect);
                    break;
            }
            if (MinimizeBox == true)
            {
                switch (minBoxState)
                {
                    case NCButtonState.Pressed:
                        g.DrawImage(minBox_pressed, minBoxRect);
                        break;
                    case NCButtonState.Normal:
                        g.DrawImage(minBox, minBoxRect);
                        break;
                    case NCButtonState.MouseOver:
                        g.DrawImage(minBox_over, minBoxRect);
                        break;
                    case NCButtonState.Disabled:
                        g.DrawImage(minBox_disabled, minBoxRect);
                        break;
                }
            }
            Image img;
            // While maximized, the maximize box shows the restore image for its current state.
            if (this.MaximizeBox == true)
            {
                bool isMaximized =
                    this.WindowState == FormWindowState.Maximized;
                switch (maxBoxState)
                {
                    case NCButtonState.Pressed:
                        img = isMaximized ? restoreBox_pressed : maxBox_pressed;
                        break;
                    case NCButtonState.MouseOver:
                        img = isMaximized ? restoreBox_over : maxBox_over;
                        break;
                    case NCButtonState.Disabled:
                        img = isMaximized ? restoreBox_disabled : maxBox_disabled;
                        break;
                    default:	// NCButtonState.Normal:
                        img = isMaximized ? restoreBox : maxBox;
                        break;
                }
                g.DrawImage(img, maxBoxRect);
            }
            switch (helpBtnState)
            {
                case NCButtonState.Pressed:
                    g.DrawImage(helpBtn_pressed, helpBtnRect);
                    break;
                case NCButtonState.Normal:
                    g.DrawImage(helpBtn, helpBtnRect);
                    break;
                case NCButtonState.MouseOver:
                    g.DrawImage(helpBtn_over, helpBtnRect);
                    break;
                case NCButtonState.Disabled:
                    g.DrawImage(helpBtn_disabled, helpBtnRect);
                    break;
            }
        }

        /// <summary>
        /// The bottom row sits on the last rows of the window: useHeight 300 and a corner 8 high
        /// give y 292. Without ImageAttributes, botMidImg is stretched across x2 to x3 rather than
        /// tiled.
        /// </summary>
        private void PaintBottom(Graphics g)
        {
            int x = 0;
            int x2 = x + botLeftImg.Width;
            // x3 is actually right side, since the width would be counted x2-x3
            // we actually need to add the left portion of the untiled middle 
            // of the image, to get a rect whose right edge starts at the right
            // edge of the observable image.
            int x3 = useWidth - botRightImg.Width;
            int y = useHeight - botLeftImg.Height;
            g.DrawImage(botLeftImg, x, y);
            System.Drawing.Rectangle tBounds = new System.Drawing.Rectangle
                (x2, y, x3 - x2, botMidImg.Height);
            g.DrawImage(botMidImg, tBounds);
            g.DrawImage(botRightImg, x3, y);
        }

        /// <summary>
        /// Stretches leftImg between the top-left and bottom-left corners: top 30, useHeight 300
        /// and bottom 8 give a band from 30 to 292, 262 high.
        /// </summary>
        private void PaintLeft(Graphics g)
        {
            // Account for current client area height.
            int y = topLeftImg.Height;
            int h = useHeight - botLeftImg.Height;
            System.Drawing.Rectangle lBounds = new System.Drawing.Rectangle
                (0, y, leftImg.Width, h - y);
            g.DrawImage(leftImg, lBounds);
        }

        private void PaintRight(Graphics g)
        {
            // Account for current client area height.
            int y = topRightImg.Height;
            int h = useHeight - botRightImg.Height;
            // The right edge image is placed flush with the window edge: useWidth 400 and a 6-wide
            // image give x 394.
            int x = useWidth - rightImg.Width;
            System.Drawing.Rectangle rBounds = new System.Drawing.Rectangle
                (x, y, rightImg.Width, h - y);
            g.DrawImage(rightImg, rBounds);
        }

        /// <summary>
        /// Only points inside captionRect count, checked in the order close, minimize, maximize,
        /// help, then plain caption; a button rectangle outside captionRect can never be hit.
        /// Returns false for points outside, leaving the code HTNOWHERE.
        /// </summary>
        private bool FindNcHotSpot(Point p, out int hotSpot)
        {
            hotSpot = WinApi.HTNOWHERE;
            if (captionRect.Contains(p) == true)
            {
                if (closeBoxRect.Contains(p) == true)
                {
                    hotSpot = WinApi.HTCLOSE;
                    return true;
                }
                if (MinimizeBox == true && minBoxRect.Contains(p) == true)
                {
                    hotSpot = WinApi.HTMINBUTTON;
                    return true;
                }
                if (MaximizeBox == true && maxBoxRect.Contains(p) == true)
                {
                    hotSpot = WinApi.HTMAXBUTTON;
                    return true;
                }
                if (helpBtnRect.Contains(p) == true)
                {
                    hotSpot = WinApi.HTHELP;
                    return true;
                }
                hotSpot = WinApi.HTCAPTION;
                return true;
            }
            return false;
        }

        private Point ClientToWindowCoords(Point p)
        {
            // Adds the frame's left width and top height: client (10, -20) with 6 and 30 becomes
            // window (16, 10), so caption points above the client area have negative client Y.
            return new Point(p.X + leftImg.Width, p.Y + topLeftImg.Height);
        }
        #endregion
        #region Properties
        protected bool IsInitialized
        {
            get
            {
                // Once every image has been seen non-null this stays true, even if an image is set
                // to null later.
                if (isInitialized)
                    return true;
                if (topLeftImg == null ||
                    topMidImg == null ||
                    topRightImg == null ||
                    leftImg == null ||
                    rightImg == null ||
                    botLeftImg == null ||
                    botMidImg == null ||
                    botRightImg == null)
                    return false;
                if (closeBox == null ||
                    closeBox_pressed == null ||
                    closeBox_over == null ||
                    closeBox_disabled == null ||
                    minBox == null ||
                    minBox_pressed == null ||
                    minBox_over == null ||
                    minBox_disabled == null ||
                    maxBox == null ||
                    maxBox_pressed == null ||
                    maxBox_over == null ||
                    maxBox_disabled == null ||
                    restoreBox == null ||
                    restoreBox_pressed == null ||
                    restoreBox_over == null ||
                    restoreBox_disabled == null ||
                    helpBtn == null ||
                    helpBtn_pressed == null ||
                    helpBtn_over == null ||
                    helpBtn_disabled == null)
                    return false;
                isInitialized = true;
                return true;
            }
        }
        /// <summary>
        /// Changing this does not move the caption until the next WM_NCCALCSIZE, for instance one
        /// triggered by NcInvalidate.
        /// </summary>
        public int BorderThickness
        {
            get { return borderThickness; }
            set { borderThickness = value; }
        }
        #endregion
        #region Dispose and Designer Code
	    #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region 	Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SkinnedForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(389, 336);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SkinnedForm";
            this.Text = "SkinnedForm";
            this.ResumeLayout(false);

        }
        #endregion
	    #endregion
        #endregion
    }//End class SkinnedForm
    #endregion
}//End namespace SpyCatcher
