namespace NewsletterAddIn.Wnd
{
    partial class DlgErgebnisImport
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
            this.LJobID = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.LRecipientCount = new System.Windows.Forms.Label();
            this.CBContactNotes = new System.Windows.Forms.CheckBox();
            this.CBOpened = new System.Windows.Forms.CheckBox();
            this.CBClicked = new System.Windows.Forms.CheckBox();
            this.CBRemovals = new System.Windows.Forms.CheckBox();
            this.Bok = new System.Windows.Forms.Button();
            this.BCancel = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::NewsletterAddIn.Properties.Resources.Reports;
            this.pictureBox1.Location = new System.Drawing.Point(13, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(38, 28);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label7.Location = new System.Drawing.Point(52, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(169, 27);
            this.label7.TabIndex = 10;
            this.label7.Text = "Ergebnisimport";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Ergebnisse für Job";
            // 
            // LJobID
            // 
            this.LJobID.AutoSize = true;
            this.LJobID.Location = new System.Drawing.Point(130, 64);
            this.LJobID.Name = "LJobID";
            this.LJobID.Size = new System.Drawing.Size(44, 13);
            this.LJobID.TabIndex = 1;
            this.LJobID.Text = "<JobID>";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Empfänger:";
            // 
            // LRecipientCount
            // 
            this.LRecipientCount.AutoSize = true;
            this.LRecipientCount.Location = new System.Drawing.Point(130, 86);
            this.LRecipientCount.Name = "LRecipientCount";
            this.LRecipientCount.Size = new System.Drawing.Size(13, 13);
            this.LRecipientCount.TabIndex = 3;
            this.LRecipientCount.Text = "0";
            // 
            // CBContactNotes
            // 
            this.CBContactNotes.AutoSize = true;
            this.CBContactNotes.Checked = true;
            this.CBContactNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBContactNotes.Location = new System.Drawing.Point(17, 118);
            this.CBContactNotes.Name = "CBContactNotes";
            this.CBContactNotes.Size = new System.Drawing.Size(300, 17);
            this.CBContactNotes.TabIndex = 4;
            this.CBContactNotes.Text = "Kontaktvermerk bei jedem Empfänger anlegen";
            this.CBContactNotes.UseVisualStyleBackColor = true;
            // 
            // CBOpened
            // 
            this.CBOpened.AutoSize = true;
            this.CBOpened.Checked = true;
            this.CBOpened.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBOpened.Location = new System.Drawing.Point(17, 141);
            this.CBOpened.Name = "CBOpened";
            this.CBOpened.Size = new System.Drawing.Size(300, 17);
            this.CBOpened.TabIndex = 5;
            this.CBOpened.Text = "Stichwort für Empfänger, die die E-Mail geöffnet haben";
            this.CBOpened.UseVisualStyleBackColor = true;
            // 
            // CBClicked
            // 
            this.CBClicked.AutoSize = true;
            this.CBClicked.Checked = true;
            this.CBClicked.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBClicked.Location = new System.Drawing.Point(17, 164);
            this.CBClicked.Name = "CBClicked";
            this.CBClicked.Size = new System.Drawing.Size(300, 17);
            this.CBClicked.TabIndex = 6;
            this.CBClicked.Text = "Stichwort für Empfänger, die auf einen Link geklickt haben";
            this.CBClicked.UseVisualStyleBackColor = true;
            // 
            // CBRemovals
            // 
            this.CBRemovals.AutoSize = true;
            this.CBRemovals.Checked = true;
            this.CBRemovals.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBRemovals.Location = new System.Drawing.Point(17, 187);
            this.CBRemovals.Name = "CBRemovals";
            this.CBRemovals.Size = new System.Drawing.Size(300, 17);
            this.CBRemovals.TabIndex = 7;
            this.CBRemovals.Text = "Abmeldungen übernehmen";
            this.CBRemovals.UseVisualStyleBackColor = true;
            // 
            // Bok
            // 
            this.Bok.Location = new System.Drawing.Point(250, 222);
            this.Bok.Name = "Bok";
            this.Bok.Size = new System.Drawing.Size(107, 33);
            this.Bok.TabIndex = 8;
            this.Bok.Text = "Importieren";
            this.Bok.UseVisualStyleBackColor = true;
            this.Bok.Click += new System.EventHandler(this.Bok_Click);
            // 
            // BCancel
            // 
            this.BCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BCancel.Location = new System.Drawing.Point(363, 222);
            this.BCancel.Name = "BCancel";
            this.BCancel.Size = new System.Drawing.Size(107, 33);
            this.BCancel.TabIndex = 9;
            this.BCancel.Text = "Abbrechen";
            this.BCancel.UseVisualStyleBackColor = true;
            // 
            // DlgErgebnisImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BCancel;
            this.ClientSize = new System.Drawing.Size(482, 267);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.BCancel);
            this.Controls.Add(this.Bok);
            this.Controls.Add(this.CBRemovals);
            this.Controls.Add(this.CBClicked);
            this.Controls.Add(this.CBOpened);
            this.Controls.Add(this.CBContactNotes);
            this.Controls.Add(this.LRecipientCount);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LJobID);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgErgebnisImport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProductName";
            this.Load += new System.EventHandler(this.DlgErgebnisImport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LJobID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label LRecipientCount;
        private System.Windows.Forms.CheckBox CBContactNotes;
        private System.Windows.Forms.CheckBox CBOpened;
        private System.Windows.Forms.CheckBox CBClicked;
        private System.Windows.Forms.CheckBox CBRemovals;
        private System.Windows.Forms.Button Bok;
        private System.Windows.Forms.Button BCancel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
