/*
 * Shows a borderless modal message box whose title, button captions and message are looked up by
 * resource key in StringFormMessage for Program.CurrentCulture. The static helpers ShowOkMessage
 * and ShowResultMessage create a form, call the keyed ShowDialog overload and then dispose it.
 * When ConfigurationClass.Settings is null, they show a plain MessageBox that uses the raw keys as
 * its text instead. The keyed ShowDialog picks the visible buttons, shows the cursor, and returns
 * the result stored by whichever click handler closed the form; that handler hides the cursor
 * again.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Ixsavio.Live;
using System.Resources;
using Ixsavio.UserInterface;
using Ixsavio.Multilanguage;

namespace Ixsavio.UserInterface
{
    public class FormMessage : Form
    {
        public enum enumEnabledButtonMessage
        {
            BP_OK,
            BP_OK_CANCEL,
            BP_NONE
        } 

        public enum enumResultButtonMessage
        {
            MROK,
            MRCANCEL
        } 

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button butOK;

        /// <summary>
        /// Written only by the two click handlers; until one of them runs it keeps its default
        /// value, MROK.
        /// </summary>
        enumResultButtonMessage eResult;
        enumEnabledButtonMessage eButEnabled;
        public FormMessage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.butCancel = new System.Windows.Forms.Button();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
            this.butCancel.Location = new System.Drawing.Point(191, 137);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(88, 32);
            this.butCancel.TabIndex = 6;
            this.butCancel.Text = "Cancel";
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.DodgerBlue;
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Location = new System.Drawing.Point(10, 10);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(295, 32);
            this.panelTitle.TabIndex = 7;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.DodgerBlue;
            this.labelTitle.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(4)))), ((int)(((byte)(4)))));
            this.labelTitle.Location = new System.Drawing.Point(21, 2);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(248, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Information";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelMessage.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labelMessage.Location = new System.Drawing.Point(10, 57);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(295, 72);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Shut Down The Scanner and try again. If the problem still persists , call your di" +
                "stributor.";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // butOK
            // 
            this.butOK.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold);
            this.butOK.Location = new System.Drawing.Point(31, 137);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(88, 32);
            this.butOK.TabIndex = 9;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // FormMessage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(315, 177);
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.butOK);
            this.Font = new System.Drawing.Font("Tahoma", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(100, 100);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.FormMessage_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormMessage_Paint);
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public enumResultButtonMessage ShowDialog(string mess_id, string title_id, string title_suffix, enumEnabledButtonMessage eBp)
        {
            eButEnabled = eBp;
            // eButEnabled must be assigned before InitButton, because InitButton switches on it to
            // lay out the buttons.
            InitButton();
            
            Cursor.Show();

            // Given a title_id, the title is its string, a space and title_suffix. Given a null
            // title_id, the title comes from strLabelTitle and title_suffix is ignored.
            ResourceManager manager = StringFormMessage.ResourceManager;
            
            // Title
            if (title_id != null)
                labelTitle.Text = manager.GetString(title_id, Program.CurrentCulture) + " " + title_suffix;
            else
                labelTitle.Text = manager.GetString("strLabelTitle", Program.CurrentCulture);

            // Text
            butOK.Text = manager.GetString("strbutOK", Program.CurrentCulture);
            butCancel.Text = manager.GetString("butCancel", Program.CurrentCulture);
            labelMessage.Text = manager.GetString(mess_id, Program.CurrentCulture);

            // Blocks until a click handler calls Close, so eResult already holds the choice when
            // it is returned.
            ShowDialog();
            return eResult;
        }

        void InitButton()
        {
            // Focus on OK button, once the dialog is shown
            ActiveControl = butOK;

            switch (eButEnabled)
            {
                case enumEnabledButtonMessage.BP_OK:
                    butOK.Visible = true;
                    butCancel.Visible = false;
                    // Centres OK. With the designer sizes, 315/2 - 88/2 = 157 - 44 = 113.
                    butOK.Left = this.Width / 2 - butOK.Width / 2; ;
                    labelMessage.Visible = true;
                    break;

                case enumEnabledButtonMessage.BP_OK_CANCEL:
                    butOK.Visible = true;
                    butCancel.Visible = true;
                    // The width left over by the two buttons is split as a quarter on each outer
                    // side and half between them. For example, (315-88-88)/4 = 34 puts OK at 34
                    // and Cancel at 315-88-34 = 193.
                    butOK.Left = (this.Width - butOK.Width - butCancel.Width) / 4;
                    butCancel.Left = this.Width - butCancel.Width - (this.Width - butOK.Width - butCancel.Width) / 4;
                    labelMessage.Visible = true;
                    break;

                case enumEnabledButtonMessage.BP_NONE:
                    // Neither button is shown, so neither click handler can set eResult.
                    butOK.Visible = false;
                    butCancel.Visible = false;
                    labelMessage.Visible = true;
                    break;

                default:
                    break;
            }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            eResult = enumResultButtonMessage.MROK;
            Cursor.Hide();
            Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            eResult = enumResultButtonMessage.MRCANCEL;
            Cursor.Hide();
            Close();
        }

        private void FormMessage_Load(object sender, EventArgs e)
        {
            // Load runs before the form is first displayed, so this centring on the primary
            // screen's working area replaces the CenterParent start position.
            Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);
        }

        private void FormMessage_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;
            Color col = panelTitle.BackColor;
            // Draws the border around the whole client area in the title panel's colour.
            ConstantInterfaceClass.DrawListBorder(rect, e.Graphics, col);
        }

        static public void ShowOkMessage(string title_id, string info_id, string title_suffix)
        {
            if (ConfigurationClass.Settings == null)
            {
                // The fallback joins title_id and title_suffix with no space, unlike the localized
                // title.
                MessageBox.Show(info_id, title_id + ((title_suffix != null) ? title_suffix : ""));
                return;
            }


            FormMessage form = new FormMessage();
            form.ShowDialog(info_id, title_id, title_suffix, enumEnabledButtonMessage.BP_OK);
            // A form shown modally is not disposed by Close, so it is disposed here once the
            // dialog returns.
            form.Dispose();
        }

        static public enumResultButtonMessage ShowResultMessage(string title_id, string info_id, string title_suffix, enumEnabledButtonMessage bp)
        {
            // Starts as MRCANCEL, so the MessageBox fallback always reports cancel.
            enumResultButtonMessage res = enumResultButtonMessage.MRCANCEL;
            if (ConfigurationClass.Settings == null)
            {
                MessageBox.Show(info_id, title_id + ((title_suffix != null) ? title_suffix : ""));
                return res;
            }

            FormMessage form = new FormMessage();
            res = form.ShowDialog(info_id, title_id, "", bp);
            form.Dispose();

            return res;
        }
    }
}
