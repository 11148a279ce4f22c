namespace MELVAVEL.ReadClip
{
    partial class AboutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.pboxMELVAVEL = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelSWdate = new System.Windows.Forms.Label();
            this.pboxFreeze = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pboxMELVAVEL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxFreeze)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(88, 115);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // pboxMELVAVEL
            // 
            this.pboxMELVAVEL.Image = ((System.Drawing.Image)(resources.GetObject("pboxMELVAVEL.Image")));
            this.pboxMELVAVEL.Location = new System.Drawing.Point(12, 12);
            this.pboxMELVAVEL.Name = "pboxMELVAVEL";
            this.pboxMELVAVEL.Size = new System.Drawing.Size(83, 28);
            this.pboxMELVAVEL.TabIndex = 30;
            this.pboxMELVAVEL.TabStop = false;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.ForeColor = System.Drawing.Color.LightYellow;
            this.labelVersion.Location = new System.Drawing.Point(60, 56);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(131, 18);
            this.labelVersion.TabIndex = 31;
            this.labelVersion.Text = " Version 10.000.00";
            // 
            // labelSWdate
            // 
            this.labelSWdate.AutoSize = true;
            this.labelSWdate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWdate.ForeColor = System.Drawing.Color.LightYellow;
            this.labelSWdate.Location = new System.Drawing.Point(94, 83);
            this.labelSWdate.Name = "labelSWdate";
            this.labelSWdate.Size = new System.Drawing.Size(63, 13);
            this.labelSWdate.TabIndex = 32;
            this.labelSWdate.Text = "2010/09/09";
            // 
            // pboxFreeze
            // 
            this.pboxFreeze.Image = ((System.Drawing.Image)(resources.GetObject("pboxFreeze.Image")));
            this.pboxFreeze.Location = new System.Drawing.Point(175, 12);
            this.pboxFreeze.Name = "pboxFreeze";
            this.pboxFreeze.Size = new System.Drawing.Size(63, 21);
            this.pboxFreeze.TabIndex = 34;
            this.pboxFreeze.TabStop = false;
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(250, 159);
            this.Controls.Add(this.pboxFreeze);
            this.Controls.Add(this.labelSWdate);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.pboxMELVAVEL);
            this.Controls.Add(this.buttonOK);
            this.Name = "AboutForm";
            this.Text = "About";
            ((System.ComponentModel.ISupportInitialize)(this.pboxMELVAVEL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxFreeze)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.PictureBox pboxMELVAVEL;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelSWdate;
        private System.Windows.Forms.PictureBox pboxFreeze;
    }
}
