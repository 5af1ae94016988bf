using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Borderless splash form that shows a caption with a growing trail of dots. It only closes
    /// through ForceClose, and then fades out before it goes.
    /// </summary>
    public class PgmInitSplash : BrandedForm
    {
        #region Interval Related Constants
        private const int INTERVALCAPTION = 250;                // Interval at which to animate growing caption
        private const int INTERVALCLOSING = 100;                // Interval at which to kill form
        #endregion
        #region Control Related Constants
        private const int INITIALTEXTWIDTH = 182;               // Width of caption control in standard size when making the form bigger
        private const int TEXTWIDTHADJUSTMENT = 150;            // Amount of width to adjust when adjusting for size
        #endregion
        #region Behavior Related Constants
        private const double FADEDECREMENTER = 0.1;             // Incremental amount to bring window opacity down
        #endregion

        private string strCaption;
        private ThreadingTimerWrapper _CaptionTimer;
        private bool _ForcedClosing;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.PictureBox picLogo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PgmInitSplash"/> class.
        /// </summary>
        /// <param name="msg">Message.</param>
        public PgmInitSplash(string msg)
        {
            InitializeComponent();

            SetupUI(msg);

            MsgCnt = 0;
            _CaptionTimer = new ThreadingTimerWrapper(CaptionTimerHandler, "CaptionTimer");
        }

        /// <summary>
        /// Gets or sets the MsgCnt.
        /// </summary>
        /// <value>The msgCnt.</value>
        private int MsgCnt { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [closing in progress].
        /// </summary>
        /// <value><c>true</c> if [closing in progress]; otherwise, <c>false</c>.</value>
        private bool ClosingInProgress { get; set; }
        /// <summary>
        /// Gets or sets the max width of the text.
        /// </summary>
        /// <value>The max width of the text.</value>
        private int MaxTextWidth { get; set; }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Plain Close calls are ignored until ForceClose has set the flag, so the splash
            // cannot be closed early.
            if (!_ForcedClosing)
                return;
            if (InvokeRequired)
            {
                // Invoke waits for the UI thread, so the form is fully closed or faded one more
                // step by the time this returns.
                this.Invoke((CloseDelegate)this.Close);
                return;
            }
            base.Close();
        }
        private delegate void CloseDelegate();
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_ForcedClosing)
            {
                // Cancel any close that was not forced, so the form stays up however it was asked
                // to close.
                e.Cancel = true;
                base.OnClosing(e);
                return;
            }

            // Because some calling applications tend to flood this thing
            // with messages, we try to ignore this guy to the best of our
            // abilities.
            if (!ClosingInProgress)
                _CaptionTimer.Change(INTERVALCLOSING, INTERVALCLOSING);
            // The timer interval changes only on the first forced close. Later repeated closes
            // just continue the fade.
            ClosingInProgress = true;

            try
            {
                // Each pass lowers opacity by 0.1 and cancels the close. The timer calls Close
                // again every 100 ms, so a fade from 1.0 takes about ten passes, roughly one
                // second.
                if (this.Opacity > 0)
                {
                    this.Opacity -= FADEDECREMENTER;
                    e.Cancel = true;
                }
                else
                {
                    // No need to keep firing the caption timer since we are closing
                    _CaptionTimer.Dispose();
                }
            }
            catch (Exception)
            {
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                try
                {
                    // The dot animation starts only once the form becomes visible.
                    _CaptionTimer.Change(INTERVALCAPTION, INTERVALCAPTION);
                }
                catch (Exception) { }
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Setups the UI.
        /// </summary>
        /// <param name="msg">MSG.</param>
        private void SetupUI(string msg)
        {
            this.picLogo.Image = UIResource.fensatix_logo_small_red_white_a;
            lblCaption.ForeColor = ThemeSupport.FaintText;
            lblCaption.Font = FontHelper.Instance.CreateFont(System.Drawing.FontStyle.Regular, 10);
            // Keep the original caption so the animation can reset to it.
            lblCaption.Text = strCaption = msg;
            this.BackColor = ThemeSupport.WindowBackground;
            SetupControlWidth();
        }

        /// <summary>
        /// Setups the width of the control.
        /// </summary>
        private void SetupControlWidth()
        {
            MaxTextWidth = INITIALTEXTWIDTH;
            // The label auto-sizes to its text. For example, a width of 200 gives adj 50, so the
            // client width becomes 355 and MaxTextWidth becomes 232. Captions 150 wide or less
            // keep the default 305 width.
            int adj = lblCaption.Size.Width - TEXTWIDTHADJUSTMENT;
            if (adj > 0)
            {
                this.ClientSize = new System.Drawing.Size(305 + adj, this.ClientSize.Height);
                MaxTextWidth += adj;
            }
        }

        /// <summary>
        /// This is the event handler that determines whether to
        /// add or remove periods from the caption control
        /// </summary>
        /// <param name="cb_state">Cb_state.</param>
        private void CaptionTimerHandler(Object cb_state)
        {

            try
            {
                string txt = "";
                // Once the dots fill the available width, start over from the plain caption.
                if (lblCaption.Size.Width >= MaxTextWidth)
                {
                    txt = strCaption;
                }
                else
                {
                    txt = $"{lblCaption.Text} ...";
                }
                // This handler may run off the UI thread, so the label is updated through
                // UpdateLabelText, which marshals the change.
                UpdateLabelText(txt);
                // During closing, each tick drives the next step of the fade.
                if (ClosingInProgress)
                    Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Updates the label text.
        /// </summary>
        /// <param name="txt">TXT.</param>
        private void UpdateLabelText(string txt)
        {
            if (InvokeRequired)
            {
                this.Invoke((SetTextDelegate)UpdateLabelText, new object[] { txt });
                return;
            }
            lblCaption.Text = txt;
        }
        private delegate void SetTextDelegate(string text);

        /// <summary>
        /// Forces the close.
        /// </summary>
        public void ForceClose()
        {
            // The flag must be set before Close, or Close returns without doing anything.
            _ForcedClosing = true;
            this.Close();
        }

        #region Form Support
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            //
            // brandingPanel
            //
            this.brandingPanel.Size = new System.Drawing.Size(305, 6);
            //
            // lblCaption
            //
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.ForeColor = System.Drawing.Color.FromArgb(124, 151, 171);
            this.lblCaption.Location = new System.Drawing.Point(99, 53);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(130, 13);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Initializing";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // picLogo
            //
            this.picLogo.Location = new System.Drawing.Point(40, 8);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(231, 54);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            //
            // PgmInitSplash
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = ThemeSupport.WindowBackground;
            this.ClientSize = new System.Drawing.Size(305, 79);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.picLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "PgmInitSplash";
            this.Controls.SetChildIndex(this.picLogo, 0);
            this.Controls.SetChildIndex(this.lblCaption, 0);
            this.Controls.SetChildIndex(this.brandingPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
