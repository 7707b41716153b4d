namespace NewsletterAddIn.Wnd
{
    partial class DlgForms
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

        private void InitializeComponent()
        {
            this.lvForms = new System.Windows.Forms.ListView();
            this.ID = new System.Windows.Forms.ColumnHeader();
            this.FormName = new System.Windows.Forms.ColumnHeader();
            this.IsDOI = new System.Windows.Forms.ColumnHeader();
            this.NewSignUps = new System.Windows.Forms.ColumnHeader();
            this.FieldNames = new System.Windows.Forms.ColumnHeader();
            this.bEditForm = new System.Windows.Forms.Button();
            this.bImportData = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.Label();
            this.bCreateForm = new System.Windows.Forms.Button();
            this.bRequestOptIn = new System.Windows.Forms.Button();
            this.bFeldzuweisungen = new System.Windows.Forms.Button();
            this.LabelLoading = new System.Windows.Forms.Label();
            this.TargetTable = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lvForms
            // 
            this.lvForms.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvForms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ID,
            this.FormName,
            this.IsDOI,
            this.NewSignUps,
            this.TargetTable,
            this.FieldNames});
            this.lvForms.FullRowSelect = true;
            this.lvForms.GridLines = true;
            this.lvForms.HideSelection = false;
            this.lvForms.Location = new System.Drawing.Point(40, 148);
            this.lvForms.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.lvForms.Name = "lvForms";
            this.lvForms.Size = new System.Drawing.Size(1326, 514);
            this.lvForms.TabIndex = 1;
            this.lvForms.UseCompatibleStateImageBehavior = false;
            this.lvForms.View = System.Windows.Forms.View.Details;
            this.lvForms.Visible = false;
            this.lvForms.SelectedIndexChanged += new System.EventHandler(this.lvForms_SelectedIndexChanged);
            // 
            // ID
            // 
            this.ID.Text = "ID";
            this.ID.Width = 50;
            // 
            // FormName
            // 
            this.FormName.Text = "Name";
            this.FormName.Width = 290;
            // 
            // IsDOI
            // 
            this.IsDOI.Text = "Typ";
            this.IsDOI.Width = 120;
            // 
            // NewSignUps
            // 
            this.NewSignUps.Text = "Neue Einträge";
            this.NewSignUps.Width = 80;
            // 
            // FieldNames
            // 
            this.FieldNames.DisplayIndex = 4;
            this.FieldNames.Text = "FieldNames";
            this.FieldNames.Width = 0;
            // 
            // bEditForm
            // 
            this.bEditForm.Enabled = false;
            this.bEditForm.Location = new System.Drawing.Point(314, 685);
            this.bEditForm.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.bEditForm.Name = "bEditForm";
            this.bEditForm.Size = new System.Drawing.Size(274, 63);
            this.bEditForm.TabIndex = 3;
            this.bEditForm.Text = "Formular bearbeiten...";
            this.bEditForm.UseVisualStyleBackColor = true;
            this.bEditForm.Visible = false;
            this.bEditForm.Click += new System.EventHandler(this.bEditForm_Click);
            // 
            // bImportData
            // 
            this.bImportData.Enabled = false;
            this.bImportData.Location = new System.Drawing.Point(28, 685);
            this.bImportData.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.bImportData.Name = "bImportData";
            this.bImportData.Size = new System.Drawing.Size(454, 63);
            this.bImportData.TabIndex = 4;
            this.bImportData.Text = "Neue Einträge importieren...";
            this.bImportData.UseVisualStyleBackColor = true;
            this.bImportData.Click += new System.EventHandler(this.bImportData_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::NewsletterAddIn.Properties.Resources.FormSync2_32;
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(28, 33);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(76, 83);
            this.pictureBox1.TabIndex = 28;
            this.pictureBox1.TabStop = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(106, 37);
            this.label11.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(419, 52);
            this.label11.TabIndex = 27;
            this.label11.Text = "Einträge Importieren";
            this.label11.Click += new System.EventHandler(this.label11_Click);
            // 
            // bCreateForm
            // 
            this.bCreateForm.Location = new System.Drawing.Point(40, 685);
            this.bCreateForm.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.bCreateForm.Name = "bCreateForm";
            this.bCreateForm.Size = new System.Drawing.Size(274, 63);
            this.bCreateForm.TabIndex = 2;
            this.bCreateForm.Text = "Neues Formular...";
            this.bCreateForm.UseVisualStyleBackColor = true;
            this.bCreateForm.Visible = false;
            this.bCreateForm.Click += new System.EventHandler(this.bCreateForm_Click);
            // 
            // bRequestOptIn
            // 
            this.bRequestOptIn.Enabled = false;
            this.bRequestOptIn.Location = new System.Drawing.Point(40, 685);
            this.bRequestOptIn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.bRequestOptIn.Name = "bRequestOptIn";
            this.bRequestOptIn.Size = new System.Drawing.Size(274, 63);
            this.bRequestOptIn.TabIndex = 29;
            this.bRequestOptIn.Text = "Formular öffnen...";
            this.bRequestOptIn.UseVisualStyleBackColor = true;
            this.bRequestOptIn.Visible = false;
            this.bRequestOptIn.Click += new System.EventHandler(this.bRequestOptIn_Click);
            // 
            // bFeldzuweisungen
            // 
            this.bFeldzuweisungen.Enabled = false;
            this.bFeldzuweisungen.Location = new System.Drawing.Point(1096, 685);
            this.bFeldzuweisungen.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.bFeldzuweisungen.Name = "bFeldzuweisungen";
            this.bFeldzuweisungen.Size = new System.Drawing.Size(274, 63);
            this.bFeldzuweisungen.TabIndex = 30;
            this.bFeldzuweisungen.Text = "Importregeln...";
            this.bFeldzuweisungen.UseVisualStyleBackColor = true;
            this.bFeldzuweisungen.Visible = false;
            this.bFeldzuweisungen.Click += new System.EventHandler(this.bFeldzuweisungen_Click);
            // 
            // LabelLoading
            // 
            this.LabelLoading.AutoSize = true;
            this.LabelLoading.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelLoading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LabelLoading.Location = new System.Drawing.Point(342, 354);
            this.LabelLoading.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LabelLoading.Name = "LabelLoading";
            this.LabelLoading.Size = new System.Drawing.Size(704, 39);
            this.LabelLoading.TabIndex = 31;
            this.LabelLoading.Text = "Einen Moment, die Formulare werden geladen...";
            this.LabelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TargetTable
            // 
            this.TargetTable.DisplayIndex = 5;
            this.TargetTable.Text = "Ziel";
            this.TargetTable.Width = 115;
            // 
            // DlgForms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1404, 773);
            this.Controls.Add(this.LabelLoading);
            this.Controls.Add(this.bFeldzuweisungen);
            this.Controls.Add(this.bRequestOptIn);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.bImportData);
            this.Controls.Add(this.bEditForm);
            this.Controls.Add(this.bCreateForm);
            this.Controls.Add(this.lvForms);
            this.Controls.Add(this.label11);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProductName";
            this.Load += new System.EventHandler(this.DlgForms_Load);
            this.Shown += new System.EventHandler(this.DlgForms_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView lvForms;
        private System.Windows.Forms.ColumnHeader FormName;
        private System.Windows.Forms.ColumnHeader NewSignUps;
        private System.Windows.Forms.Button bEditForm;
        private System.Windows.Forms.Button bImportData;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button bCreateForm;
        private System.Windows.Forms.ColumnHeader ID;
        private System.Windows.Forms.Button bRequestOptIn;
        private System.Windows.Forms.Button bFeldzuweisungen;
        private System.Windows.Forms.ColumnHeader IsDOI;
        private System.Windows.Forms.ColumnHeader FieldNames;
        private System.Windows.Forms.Label LabelLoading;
        private System.Windows.Forms.ColumnHeader TargetTable;
    }
}
