namespace NewsletterAddIn.Wnd
{
    partial class DlgErgebnisRecherche
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.BCancel = new System.Windows.Forms.Button();
            this.Bok = new System.Windows.Forms.Button();
            this.RBOpens = new System.Windows.Forms.RadioButton();
            this.RBClicksOnLink = new System.Windows.Forms.RadioButton();
            this.LLinks = new System.Windows.Forms.ComboBox();
            this.RBClicksOnAnyLink = new System.Windows.Forms.RadioButton();
            this.LJobID = new System.Windows.Forms.Label();
            this.RBRemovals = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.RBNotOpened = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 115);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(190, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Recherche für Job ";
            // 
            // BCancel
            // 
            this.BCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BCancel.Location = new System.Drawing.Point(580, 521);
            this.BCancel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.BCancel.Name = "BCancel";
            this.BCancel.Size = new System.Drawing.Size(180, 58);
            this.BCancel.TabIndex = 13;
            this.BCancel.Text = "Abbrechen";
            this.BCancel.UseVisualStyleBackColor = true;
            // 
            // Bok
            // 
            this.Bok.Location = new System.Drawing.Point(384, 521);
            this.Bok.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Bok.Name = "Bok";
            this.Bok.Size = new System.Drawing.Size(184, 58);
            this.Bok.TabIndex = 12;
            this.Bok.Text = "Ok";
            this.Bok.UseVisualStyleBackColor = true;
            this.Bok.Click += new System.EventHandler(this.Bok_Click);
            // 
            // RBOpens
            // 
            this.RBOpens.AutoSize = true;
            this.RBOpens.Checked = true;
            this.RBOpens.Location = new System.Drawing.Point(30, 179);
            this.RBOpens.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.RBOpens.Name = "RBOpens";
            this.RBOpens.Size = new System.Drawing.Size(554, 29);
            this.RBOpens.TabIndex = 6;
            this.RBOpens.Text = "Adressen recherchieren, die die E-Mail geöffnet haben";
            this.RBOpens.UseVisualStyleBackColor = true;
            // 
            // RBClicksOnLink
            // 
            this.RBClicksOnLink.AutoSize = true;
            this.RBClicksOnLink.Location = new System.Drawing.Point(30, 319);
            this.RBClicksOnLink.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.RBClicksOnLink.Name = "RBClicksOnLink";
            this.RBClicksOnLink.Size = new System.Drawing.Size(635, 29);
            this.RBClicksOnLink.TabIndex = 9;
            this.RBClicksOnLink.Text = "Adressen recherchieren, die auf folgenden Link geklickt haben:";
            this.RBClicksOnLink.UseVisualStyleBackColor = true;
            // 
            // LLinks
            // 
            this.LLinks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LLinks.FormattingEnabled = true;
            this.LLinks.Location = new System.Drawing.Point(60, 386);
            this.LLinks.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.LLinks.Name = "LLinks";
            this.LLinks.Size = new System.Drawing.Size(1032, 33);
            this.LLinks.TabIndex = 10;
            this.LLinks.SelectedIndexChanged += new System.EventHandler(this.LLinks_SelectedIndexChanged);
            // 
            // RBClicksOnAnyLink
            // 
            this.RBClicksOnAnyLink.AutoSize = true;
            this.RBClicksOnAnyLink.Location = new System.Drawing.Point(28, 273);
            this.RBClicksOnAnyLink.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.RBClicksOnAnyLink.Name = "RBClicksOnAnyLink";
            this.RBClicksOnAnyLink.Size = new System.Drawing.Size(586, 29);
            this.RBClicksOnAnyLink.TabIndex = 8;
            this.RBClicksOnAnyLink.Text = "Adressen recherchieren, die auf einen Link geklickt haben";
            this.RBClicksOnAnyLink.UseVisualStyleBackColor = true;
            // 
            // LJobID
            // 
            this.LJobID.AutoSize = true;
            this.LJobID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LJobID.Location = new System.Drawing.Point(210, 115);
            this.LJobID.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LJobID.Name = "LJobID";
            this.LJobID.Size = new System.Drawing.Size(115, 27);
            this.LJobID.TabIndex = 10;
            this.LJobID.Text = "<JobID>";
            // 
            // RBRemovals
            // 
            this.RBRemovals.AutoSize = true;
            this.RBRemovals.Location = new System.Drawing.Point(30, 458);
            this.RBRemovals.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.RBRemovals.Name = "RBRemovals";
            this.RBRemovals.Size = new System.Drawing.Size(530, 29);
            this.RBRemovals.TabIndex = 11;
            this.RBRemovals.Text = "Adressen recherchieren, die sich abgemeldet haben";
            this.RBRemovals.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label7.Location = new System.Drawing.Point(96, 17);
            this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(473, 52);
            this.label7.TabIndex = 25;
            this.label7.Text = "Ergebnis Recherchieren";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::NewsletterAddIn.Properties.Resources.FormSync2_32;
            this.pictureBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox2.Location = new System.Drawing.Point(18, 13);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(76, 83);
            this.pictureBox2.TabIndex = 29;
            this.pictureBox2.TabStop = false;
            // 
            // RBNotOpened
            // 
            this.RBNotOpened.AutoSize = true;
            this.RBNotOpened.Location = new System.Drawing.Point(30, 226);
            this.RBNotOpened.Margin = new System.Windows.Forms.Padding(6);
            this.RBNotOpened.Name = "RBNotOpened";
            this.RBNotOpened.Size = new System.Drawing.Size(607, 29);
            this.RBNotOpened.TabIndex = 7;
            this.RBNotOpened.Text = "Adressen recherchieren, die die E-Mail nicht geöffnet haben";
            this.RBNotOpened.UseVisualStyleBackColor = true;
            // 
            // DlgErgebnisRecherche
            // 
            this.AcceptButton = this.Bok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BCancel;
            this.ClientSize = new System.Drawing.Size(1164, 618);
            this.ControlBox = false;
            this.Controls.Add(this.RBNotOpened);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.RBRemovals);
            this.Controls.Add(this.LJobID);
            this.Controls.Add(this.RBClicksOnAnyLink);
            this.Controls.Add(this.LLinks);
            this.Controls.Add(this.RBClicksOnLink);
            this.Controls.Add(this.RBOpens);
            this.Controls.Add(this.BCancel);
            this.Controls.Add(this.Bok);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "DlgErgebnisRecherche";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProductName";
            this.Load += new System.EventHandler(this.DlgErgebnisRecherche_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BCancel;
        private System.Windows.Forms.Button Bok;
        private System.Windows.Forms.RadioButton RBOpens;
        private System.Windows.Forms.RadioButton RBClicksOnLink;
        private System.Windows.Forms.ComboBox LLinks;
        private System.Windows.Forms.RadioButton RBClicksOnAnyLink;
        private System.Windows.Forms.Label LJobID;
        private System.Windows.Forms.RadioButton RBRemovals;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.RadioButton RBNotOpened;
    }
}
