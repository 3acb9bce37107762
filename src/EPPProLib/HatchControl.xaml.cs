/*
 * Presents a WPF menu whose items open Windows Forms dialogs: a shape-settings dialog fed through
 * pppBaseData.setDataFromTreeView, a modeless slider that adjusts height through the host-supplied
 * size delegates, an external-file list bound to exFileData, an about box and the manual PDF. A
 * close item calls back into the hosting form through ParentFormClose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Forms;

using System.Runtime.InteropServices;


namespace EPPProLib {
	/// <summary>
	/// HatchControl.xaml の相互作用ロジック
	/// </summary>
	/// 

	[ComVisible( true )]
	public partial class HatchControl : System.Windows.Controls.UserControl {
		/// <summary>
		/// Host-supplied getter and setter for the control's height; they are handed on to each
		/// slider form when it loads.
		/// </summary>
		[ComVisible( true )]
		public Action<double> sizeSetAction;
		[ComVisible( true )]
		public Func<double> sizeGetAction;

		baseDataSettingForm pphBaseDataSetting;
		[ComVisible( true )]
		public SliderForm HeightSetSliderForm;
		ExternalFileListForm pphExternalDataSetting;

		[ComVisible( true )]
		public PPProDataClass pppBaseData = new PPProDataClass();
		[ComVisible( true )]
		public ExternalFileDataClass exFileData = new ExternalFileDataClass();

		[ComVisible( true )]
		public Action ParentFormClose;
		public HatchControl() {
			InitializeComponent();

		}
		/// <summary>
		/// A new dialog is created on each click, kept on top, shown modally and disposed once it
		/// closes.
		/// </summary>
		private void MenuItem_Click_1( object sender, RoutedEventArgs e ) {
			//形状設定
			pphBaseDataSetting = new baseDataSettingForm( this.pppBaseData.setDataFromTreeView );
			pphBaseDataSetting.TopMost = true;
			pphBaseDataSetting.ShowDialog();
			pphBaseDataSetting.Dispose();
		}
		private void MenuItem_SettingFile( object sender, RoutedEventArgs e ) {
			//設定ファイル限定
			System.Windows.Forms.MessageBox.Show( "MenuItem_SettingFile：未作成" );
		}

		private void MenuItem_Click_2( object sender, RoutedEventArgs e ) {
			// Modeless, so several sliders can be open at once; the field keeps only the latest
			// one.
			this.HeightSetSliderForm = new SliderForm();
			HeightSetSliderForm.Load += new EventHandler( HeightSetSliderForm_Load );
			HeightSetSliderForm.Show();
		}

		/// <summary>
		/// Copies the delegates that are current when the slider loads, so the host must have set
		/// them by then.
		/// </summary>
		private void HeightSetSliderForm_Load( object sender, EventArgs e ) {
			HeightSetSliderForm.sizeSetAction = this.sizeSetAction;
			HeightSetSliderForm.sizeGetAction = this.sizeGetAction;
		}
		private void MenuItem_Click_3( object sender, RoutedEventArgs e ) {
			//外部データリスト
			this.pphExternalDataSetting = new ExternalFileListForm( exFileData );
			pphExternalDataSetting.ShowDialog();
			pphExternalDataSetting.Activate();
			pphExternalDataSetting.Dispose();
		}
		/// <summary>
		/// Does nothing when no host has assigned the close callback.
		/// </summary>
		private void MenuItem_Click_4( object sender, RoutedEventArgs e ) {
			//form closing
			if(ParentFormClose!=null)this.ParentFormClose();
		}

		private void MenuItem_Click_Version( object sender, RoutedEventArgs e ) {
			// version
			using ( UserControl_AboutBox_Form box = new UserControl_AboutBox_Form() ) {
				box.ShowDialog();
			}
		}

		private void MenuItem_Click_Manual( object sender, RoutedEventArgs e ) {
			try {
				// Any exception, such as a missing file or no PDF viewer, ends in a message box.
				Process.Start( PPProDataClass.allPath + "\\EPPProManual.pdf" );
			}
			catch ( Exception ) {
				System.Windows.Forms.MessageBox.Show( "EPPProManual.pdf が開けません。" );
			}
		}

		private void TextDispButton_Click( object sender, RoutedEventArgs e ) {

		}
	}
}
