namespace eTuber
{
    partial class OnlineCtrl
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

        #region Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._barChart = new Dorbevel.Controls.BarChartControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._barChart, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(422, 337);
            this.tableLayoutPanel1.TabIndex = 2;

            this._barChart.BackColor = System.Drawing.Color.White;
            this._barChart.BarCount = ((ushort)(0));
            this._barChart.ChartAlignment = Dorbevel.Controls.BarChartAlignment.HORIZONTAL;
            this._barChart.DecimalPlaces = ((ushort)(2));
            this._barChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this._barChart.Location = new System.Drawing.Point(3, 3);
            this._barChart.Name = "_barChart";
            this._barChart.Size = new System.Drawing.Size(416, 331);
            this._barChart.SpacingBar = 10F;
            this._barChart.SpacingBottom = 10F;
            this._barChart.SpacingLeft = 0F;
            this._barChart.SpacingRight = 0F;
            this._barChart.SpacingTop = 10F;
            this._barChart.TabIndex = 0;
            this._barChart.XWorldMaxAbsolute = 0F;
            this._barChart.XWorldMinAbsolute = 0F;
            this._barChart.YWorldMaxAbsolute = 0F;
            this._barChart.YWorldMinAbsolute = 0F;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OnlineCtrl";
            this.Size = new System.Drawing.Size(422, 337);
            this.Load += new System.EventHandler(this.LoadControl);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Dorbevel.Controls.BarChartControl _barChart;
    }
}
