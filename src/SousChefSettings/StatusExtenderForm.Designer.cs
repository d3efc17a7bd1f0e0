namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    partial class StatusExtenderForm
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
            this.StatusNameBox = new System.Windows.Forms.TextBox();
            this.StatusNameLabel = new System.Windows.Forms.Label();
            this.StatusNumberBox = new System.Windows.Forms.NumericUpDown();
            this.StatusNumberLabel = new System.Windows.Forms.Label();
            this.CategoriesListBox = new System.Windows.Forms.CheckedListBox();
            this.CategoriesLabel = new System.Windows.Forms.Label();
            this.AutoCheckBox = new System.Windows.Forms.CheckBox();
            this.StatusesTreeView = new System.Windows.Forms.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this.StatusNumberBox)).BeginInit();
            this.SuspendLayout();
            // 
            // StatusNameBox
            // 
            this.StatusNameBox.Location = new System.Drawing.Point(210, 53);
            this.StatusNameBox.Name = "StatusNameBox";
            this.StatusNameBox.Size = new System.Drawing.Size(100, 20);
            this.StatusNameBox.TabIndex = 1;
            this.StatusNameBox.TextChanged += new System.EventHandler(this.CellChanged);
            // 
            // StatusNameLabel
            // 
            this.StatusNameLabel.AutoSize = true;
            this.StatusNameLabel.Location = new System.Drawing.Point(207, 37);
            this.StatusNameLabel.Name = "StatusNameLabel";
            this.StatusNameLabel.Size = new System.Drawing.Size(66, 13);
            this.StatusNameLabel.TabIndex = 2;
            this.StatusNameLabel.Text = "Status name";
            // 
            // StatusNumberBox
            // 
            this.StatusNumberBox.Location = new System.Drawing.Point(210, 111);
            this.StatusNumberBox.Name = "StatusNumberBox";
            this.StatusNumberBox.Size = new System.Drawing.Size(120, 20);
            this.StatusNumberBox.TabIndex = 3;
            this.StatusNumberBox.ValueChanged += new System.EventHandler(this.CellChanged);
            // 
            // StatusNumberLabel
            // 
            this.StatusNumberLabel.AutoSize = true;
            this.StatusNumberLabel.Location = new System.Drawing.Point(207, 95);
            this.StatusNumberLabel.Name = "StatusNumberLabel";
            this.StatusNumberLabel.Size = new System.Drawing.Size(64, 13);
            this.StatusNumberLabel.TabIndex = 4;
            this.StatusNumberLabel.Text = "Status order";
            // 
            // CategoriesListBox
            // 
            this.CategoriesListBox.FormattingEnabled = true;
            this.CategoriesListBox.Location = new System.Drawing.Point(364, 53);
            this.CategoriesListBox.Name = "CategoriesListBox";
            this.CategoriesListBox.Size = new System.Drawing.Size(208, 379);
            this.CategoriesListBox.TabIndex = 5;
            this.CategoriesListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CellChanged);
            // 
            // CategoriesLabel
            // 
            this.CategoriesLabel.AutoSize = true;
            this.CategoriesLabel.Location = new System.Drawing.Point(361, 37);
            this.CategoriesLabel.Name = "CategoriesLabel";
            this.CategoriesLabel.Size = new System.Drawing.Size(57, 13);
            this.CategoriesLabel.TabIndex = 6;
            this.CategoriesLabel.Text = "Categories";
            // 
            // AutoCheckBox
            // 
            this.AutoCheckBox.AutoSize = true;
            this.AutoCheckBox.Location = new System.Drawing.Point(210, 137);
            this.AutoCheckBox.Name = "AutoCheckBox";
            this.AutoCheckBox.Size = new System.Drawing.Size(48, 17);
            this.AutoCheckBox.TabIndex = 7;
            this.AutoCheckBox.Text = "Auto";
            this.AutoCheckBox.UseVisualStyleBackColor = true;
            this.AutoCheckBox.CheckedChanged += new System.EventHandler(this.CellChanged);
            // 
            // StatusesTreeView
            // 
            this.StatusesTreeView.Location = new System.Drawing.Point(0, 34);
            this.StatusesTreeView.Name = "StatusesTreeView";
            this.StatusesTreeView.Size = new System.Drawing.Size(182, 398);
            this.StatusesTreeView.TabIndex = 11;
            // 
            // StatusExtenderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.StatusesTreeView);
            this.Controls.Add(this.AutoCheckBox);
            this.Controls.Add(this.CategoriesLabel);
            this.Controls.Add(this.CategoriesListBox);
            this.Controls.Add(this.StatusNumberLabel);
            this.Controls.Add(this.StatusNumberBox);
            this.Controls.Add(this.StatusNameLabel);
            this.Controls.Add(this.StatusNameBox);
            this.Name = "StatusExtenderForm";
            this.Size = new System.Drawing.Size(800, 450);
            ((System.ComponentModel.ISupportInitialize)(this.StatusNumberBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox StatusNameBox;
        private System.Windows.Forms.Label StatusNameLabel;
        private System.Windows.Forms.NumericUpDown StatusNumberBox;
        private System.Windows.Forms.Label StatusNumberLabel;
        private System.Windows.Forms.CheckedListBox CategoriesListBox;
        private System.Windows.Forms.Label CategoriesLabel;
        private System.Windows.Forms.CheckBox AutoCheckBox;
        private System.Windows.Forms.TreeView StatusesTreeView;
    }
}
