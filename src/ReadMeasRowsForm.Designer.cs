namespace eTuber
{
    using System.Windows.Forms;

    public partial class ReadMeasRowsForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView _listViewRows;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutRows;
        private System.Windows.Forms.Button _btnSelect;
        private System.Windows.Forms.Button _btnUpdate;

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
            this._listViewRows = new System.Windows.Forms.ListView();
            this._tableLayoutRows = new System.Windows.Forms.TableLayoutPanel();
            this._btnSelect = new System.Windows.Forms.Button();
            this._btnUpdate = new System.Windows.Forms.Button();
            this._tableLayoutRows.SuspendLayout();
            this.SuspendLayout();
            // 
            // _listViewRows
            // 
            this._tableLayoutRows.SetColumnSpan(this._listViewRows, 2);
            this._listViewRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listViewRows.FullRowSelect = true;
            this._listViewRows.GridLines = true;
            this._listViewRows.HideSelection = false;
            this._listViewRows.Location = new System.Drawing.Point(3, 3);
            this._listViewRows.MultiSelect = false;
            this._listViewRows.Name = "_listViewRows";
            this._listViewRows.Size = new System.Drawing.Size(578, 314);
            this._listViewRows.TabIndex = 1;
            this._listViewRows.UseCompatibleStateImageBehavior = false;
            this._listViewRows.View = System.Windows.Forms.View.Details;
            this._listViewRows.DoubleClick += new System.EventHandler(this.OnRowsListDoubleClick);
            this._listViewRows.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownRows);
            // 
            // _tableLayoutRows
            // 
            this._tableLayoutRows.ColumnCount = 2;
            this._tableLayoutRows.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutRows.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutRows.Controls.Add(this._listViewRows, 0, 0);
            this._tableLayoutRows.Controls.Add(this._btnSelect, 1, 1);
            this._tableLayoutRows.Controls.Add(this._btnUpdate, 0, 1);
            this._tableLayoutRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutRows.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutRows.Name = "_tableLayoutRows";
            this._tableLayoutRows.RowCount = 2;
            this._tableLayoutRows.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutRows.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutRows.Size = new System.Drawing.Size(584, 364);
            this._tableLayoutRows.TabIndex = 3;
            // 
            // _btnSelect
            // 
            this._btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSelect.AutoSize = true;
            this._btnSelect.Location = new System.Drawing.Point(441, 323);
            this._btnSelect.Name = "_btnSelect";
            this._btnSelect.Size = new System.Drawing.Size(140, 38);
            this._btnSelect.TabIndex = 2;
            this._btnSelect.Text = "_btnSelect";
            this._btnSelect.UseVisualStyleBackColor = true;
            this._btnSelect.Click += new System.EventHandler(this.OnClickSelect);
            // 
            // _btnUpdate
            // 
            this._btnUpdate.AutoSize = true;
            this._btnUpdate.Location = new System.Drawing.Point(3, 323);
            this._btnUpdate.Name = "_btnUpdate";
            this._btnUpdate.Size = new System.Drawing.Size(148, 38);
            this._btnUpdate.TabIndex = 0;
            this._btnUpdate.Text = "_btnUpdate";
            this._btnUpdate.UseVisualStyleBackColor = true;
            this._btnUpdate.Click += new System.EventHandler(this.OnClickUpdate);
            // 
            // ReadMeasRowsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 364);
            this.Controls.Add(this._tableLayoutRows);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximumSize = new System.Drawing.Size(600, 400);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "ReadMeasRowsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ReadMeasRowsForm";
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this._tableLayoutRows.ResumeLayout(false);
            this._tableLayoutRows.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
