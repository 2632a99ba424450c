namespace eTuber
{
    partial class LoggerStatisticsCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripButton _toolStripBtnZoomIn;
        private System.Windows.Forms.ToolStripButton _toolStripBtnZoomOut;
        private System.Windows.Forms.ToolStripButton _toolStripBtnRestoreScale;
        private ZedGraph.ZedGraphControl _graphCtrl;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._toolStripBtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this._toolStripBtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this._toolStripBtnRestoreScale = new System.Windows.Forms.ToolStripButton();
            this._graphCtrl = new ZedGraph.ZedGraphControl();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();

            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this._toolStripBtnZoomIn,
                this._toolStripBtnZoomOut,
                this._toolStripBtnRestoreScale});
            this._toolStrip.Location = new System.Drawing.Point(0, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Size = new System.Drawing.Size(422, 25);
            this._toolStrip.TabIndex = 1;

            this._toolStripBtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripBtnZoomIn.Name = "_toolStripBtnZoomIn";
            this._toolStripBtnZoomIn.Click += new System.EventHandler(this.OnClickZoomIn);

            this._toolStripBtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripBtnZoomOut.Name = "_toolStripBtnZoomOut";
            this._toolStripBtnZoomOut.Click += new System.EventHandler(this.OnClickZoomOut);

            this._toolStripBtnRestoreScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolStripBtnRestoreScale.Name = "_toolStripBtnRestoreScale";
            this._toolStripBtnRestoreScale.Click += new System.EventHandler(this.OnClickRestoreScale);

            this._graphCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._graphCtrl.Location = new System.Drawing.Point(0, 25);
            this._graphCtrl.Name = "_graphCtrl";
            this._graphCtrl.Size = new System.Drawing.Size(422, 312);
            this._graphCtrl.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // The graph is added first so the docked tool strip keeps the top edge.
            this.Controls.Add(this._graphCtrl);
            this.Controls.Add(this._toolStrip);
            this.Name = "LoggerStatisticsCtrl";
            this.Size = new System.Drawing.Size(422, 337);
            this.Load += new System.EventHandler(this.LoadControl);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
