namespace NewsletterAddIn.Wnd
{
    partial class DlgFormAddressImport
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
            this.lFormName = new System.Windows.Forms.Label();
            this.lvSubmissions = new System.Windows.Forms.ListView();
            this.bImport = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lFormName
            // 
            this.lFormName.AutoSize = true;
            this.lFormName.Location = new System.Drawing.Point(12, 15);
            this.lFormName.Name = "lFormName";
            this.lFormName.Size = new System.Drawing.Size(100, 13);
            this.lFormName.TabIndex = 0;
            this.lFormName.Text = "Neue Einträge";
            // 
            // lvSubmissions
            // 
            this.lvSubmissions.FullRowSelect = true;
            this.lvSubmissions.GridLines = true;
            this.lvSubmissions.HideSelection = false;
            this.lvSubmissions.Location = new System.Drawing.Point(15, 40);
            this.lvSubmissions.Name = "lvSubmissions";
            this.lvSubmissions.Size = new System.Drawing.Size(660, 280);
            this.lvSubmissions.TabIndex = 1;
            this.lvSubmissions.UseCompatibleStateImageBehavior = false;
            this.lvSubmissions.View = System.Windows.Forms.View.Details;
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(487, 335);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(90, 28);
            this.bImport.TabIndex = 2;
            this.bImport.Text = "Importieren";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(585, 335);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(90, 28);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Abbrechen";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // DlgFormAddressImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(690, 375);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bImport);
            this.Controls.Add(this.lvSubmissions);
            this.Controls.Add(this.lFormName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgFormAddressImport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProductName";
            this.Load += new System.EventHandler(this.DlgFormAddressImport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lFormName;
        private System.Windows.Forms.ListView lvSubmissions;
        private System.Windows.Forms.Button bImport;
        private System.Windows.Forms.Button bCancel;
    }
}
