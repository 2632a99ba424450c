namespace eTuber
{
    using System.Windows.Forms;

    public partial class LoggerListForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView _listViewLoggers;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutLoggerList;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggerListForm));
            this._listViewLoggers = new System.Windows.Forms.ListView();
            this._tableLayoutLoggerList = new System.Windows.Forms.TableLayoutPanel();
            this._btnSelect = new System.Windows.Forms.Button();
            this._btnUpdate = new System.Windows.Forms.Button();
            this._tableLayoutLoggerList.SuspendLayout();
            this.SuspendLayout();
            // 
            // _listViewLoggers
            // 
            this._listViewLoggers.AutoArrange = false;
            this._tableLayoutLoggerList.SetColumnSpan(this._listViewLoggers, 2);
            this._listViewLoggers.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listViewLoggers.FullRowSelect = true;
            this._listViewLoggers.GridLines = true;
            this._listViewLoggers.HideSelection = false;
            this._listViewLoggers.Location = new System.Drawing.Point(3, 3);
            this._listViewLoggers.MultiSelect = false;
            this._listViewLoggers.Name = "_listViewLoggers";
            this._listViewLoggers.ShowItemToolTips = true;
            this._listViewLoggers.Size = new System.Drawing.Size(578, 314);
            this._listViewLoggers.TabIndex = 1;
            this._listViewLoggers.UseCompatibleStateImageBehavior = false;
            this._listViewLoggers.View = System.Windows.Forms.View.Details;
            this._listViewLoggers.DoubleClick += new System.EventHandler(this.OnLoggerListDoubleClick);
            this._listViewLoggers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownLoggers);
            // 
            // _tableLayoutLoggerList
            // 
            this._tableLayoutLoggerList.ColumnCount = 2;
            this._tableLayoutLoggerList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutLoggerList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutLoggerList.Controls.Add(this._listViewLoggers, 0, 0);
            this._tableLayoutLoggerList.Controls.Add(this._btnSelect, 1, 1);
            this._tableLayoutLoggerList.Controls.Add(this._btnUpdate, 0, 1);
            this._tableLayoutLoggerList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutLoggerList.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutLoggerList.Name = "_tableLayoutLoggerList";
            this._tableLayoutLoggerList.RowCount = 2;
            this._tableLayoutLoggerList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutLoggerList.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutLoggerList.Size = new System.Drawing.Size(584, 364);
            this._tableLayoutLoggerList.TabIndex = 3;
            // 
            // _btnSelect
            // 
            this._btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSelect.AutoSize = true;
            this._btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("_btnSelect.Image")));
            this._btnSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnSelect.Location = new System.Drawing.Point(441, 323);
            this._btnSelect.Name = "_btnSelect";
            this._btnSelect.Size = new System.Drawing.Size(140, 38);
            this._btnSelect.TabIndex = 2;
            this._btnSelect.Text = "_btnSelect";
            this._btnSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnSelect.UseVisualStyleBackColor = true;
            this._btnSelect.Click += new System.EventHandler(this.OnClickSelect);
            // 
            // _btnUpdate
            // 
            this._btnUpdate.AutoSize = true;
            this._btnUpdate.Image = ((System.Drawing.Image)(resources.GetObject("_btnUpdate.Image")));
            this._btnUpdate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnUpdate.Location = new System.Drawing.Point(3, 323);
            this._btnUpdate.Name = "_btnUpdate";
            this._btnUpdate.Size = new System.Drawing.Size(148, 38);
            this._btnUpdate.TabIndex = 0;
            this._btnUpdate.Text = "_btnUpdate";
            this._btnUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._btnUpdate.UseVisualStyleBackColor = true;
            this._btnUpdate.Click += new System.EventHandler(this.OnClickUpdate);
            // 
            // LoggerListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 364);
            this.Controls.Add(this._tableLayoutLoggerList);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximumSize = new System.Drawing.Size(600, 400);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "LoggerListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LoggerListForm";
            this.Load += new System.EventHandler(this.OnLoad);
            this._tableLayoutLoggerList.ResumeLayout(false);
            this._tableLayoutLoggerList.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
