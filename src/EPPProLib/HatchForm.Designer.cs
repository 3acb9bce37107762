namespace EPPProLib {
	partial class HatchForm {
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( HatchForm ) );
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.hatchControl1 = new EPPProLib.HatchControl();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.AutoSize = true;
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point( 0, 0 );
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size( 600, 100 );
			this.elementHost1.TabIndex = 0;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.hatchControl1;
			// 
			// HatchForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size( 600, 100 );
			this.Controls.Add( this.elementHost1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "HatchForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HatchForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.HatchForm_FormClosing );
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.HatchForm_FormClosed );
			this.Load += new System.EventHandler( this.HatchForm_Load );
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		public System.Windows.Forms.Integration.ElementHost elementHost1;
		public HatchControl hatchControl1;
	}
}
