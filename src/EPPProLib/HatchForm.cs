/*
 * Hosts HatchControl in a borderless Windows Forms window, restores its saved height, position,
 * check states and priority flags from the style XML, and writes them back whenever a check box, a
 * priority, the panel size or the window position changes, and again on closing. Dragging on the
 * header image, the three info text blocks or the two check panels moves the window. A named mutex
 * ties the window's life to other holders of that name: Load briefly creates and holds it, then
 * releases it and polls, and the window closes as soon as a poll finds the name already in use.
 * HatchDataBinder supplies the strings the control binds to.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace EPPProLib {
	[ComVisible( true )]
	public partial class HatchForm : Form {
		/// <summary>
		/// Binding source for the control's texts; it becomes hatchControl1.DataContext once the
		/// control has loaded.
		/// </summary>
		[ComVisible( true )]
		public HatchControlDataBindingClass HatchDataBinder;

		/// <summary>
		/// Values read from the style XML in the constructor and applied in Load and in
		/// hatchControl1_Loaded.
		/// </summary>
		int InitialFormHeight;
		Point InitialFormPoint;

		bool InitialInternalFileCheck;
		bool InitialExternalFileCheck;

		bool InitialInternalFilePriority;
		bool InitialExternalFilePriority;

		bool InitialTextDispSelectCheck;

		[ComVisible( true )]
		public System.Windows.Forms.Timer mutexTimer;
		[ComVisible( true )]
		public Mutex phfObjMutex;
		/// <summary>
		/// Mutex name shared by standByMutex, mutexTimerStart and every timer tick; any other
		/// holder of the same name is what closes this window.
		/// </summary>
		string mutex_IDName = "EPHF";
		bool ownsMutex;

		/// <summary>
		/// Last cursor position in screen coordinates during a drag; each move measures its offset
		/// from here.
		/// </summary>
		Point mousePoint;
		Point HatchFormPoint;

		public HatchForm() {
			// The XML read below also assigns the static PPProDataClass.xmlFileName through its
			// last out argument, so that file name is shared with other code reading the field.
			InitializeComponent();

			//決められた名前の設定XMLから初期設定値を取得
			HatchStyleDataClass.getAllValueFromXMLStyleData( out this.InitialFormHeight, out this.InitialFormPoint, out this.InitialInternalFileCheck, out this.InitialExternalFileCheck, out this.InitialInternalFilePriority, out this.InitialExternalFilePriority, out this.InitialTextDispSelectCheck, out PPProDataClass.xmlFileName );


			// All three bound strings start empty rather than null.
			HatchDataBinder = new HatchControlDataBindingClass() { MarkString = "", MarkOutputInfoText = "", FileInfoText = "" };

		}
		/// <summary>
		/// Creates the named mutex owned by this thread. A mutex that already exists is only
		/// opened, without ownership, and ownsMutex records which. The method then pumps messages
		/// for pCount × pmSecTimeOut ms, for example 10 × 20 = 200 ms.
		/// </summary>
		void standByMutex(int pmSecTimeOut, int pCount) {
			phfObjMutex = new Mutex( true, this.mutex_IDName, out ownsMutex );
			waitTime( pmSecTimeOut, pCount );
		}
		void waitTime(int pmSecTimeOut, int pCount) {
			for ( int i = 0; i < pCount; i++ ) {
				System.Threading.Thread.Sleep( pmSecTimeOut );
				// Processing queued window messages between sleeps keeps the UI thread from
				// freezing for the whole wait.
				System.Windows.Forms.Application.DoEvents();
			}
		}
		/// <summary>
		/// Releases the mutex if standByMutex took ownership of it, closes it, then polls at the
		/// given interval. standByMutex must have run first, on the same thread.
		/// </summary>
		[ComVisible( true )]
		public void mutexTimerStart(int pmSecInterval) {
			// ReleaseMutex throws when the calling thread does not own the mutex, hence the check;
			// after Close this form no longer holds the name, so a later tick can tell whether
			// anyone else does.
			if ( ownsMutex ) phfObjMutex.ReleaseMutex();
			phfObjMutex.Close();

			mutexTimer = new System.Windows.Forms.Timer();
			mutexTimer.Enabled = true;
			mutexTimer.Interval = pmSecInterval;
			mutexTimer.Tick += new EventHandler( mutexTimer_Tick );
			mutexTimer.Start();
		}
		[ComVisible( true )]
		void mutexTimer_Tick( object sender, EventArgs e ) {
			bool createdNew;
			// Opening without ownership: createdNew is true only when no mutex of that name exists
			// yet, in which case the using block disposes it again at once and polling continues.
			using ( Mutex mutexObj = new Mutex( false, this.mutex_IDName, out createdNew ) ) {
				// Another holder exists, so polling stops and the form closes, which runs
				// FormClosing and FormClosed.
				if ( createdNew == false ) {
					mutexTimer.Stop();
					mutexTimer.Enabled = false;
					Close();
					return;
				}
			}
		}


		/// <summary>
		/// Every drag-capable element gets both the press handler that records the start point and
		/// the move handler that follows the cursor.
		/// </summary>
		private void HatchForm_Load( object sender, EventArgs e ) {
			hatchControl1.HatchHeadImage.MouseLeftButtonDown += HatchChild_MouseLeftButtonDown;
			hatchControl1.HatchHeadImage.MouseMove += HatchChild_MouseMove;

			hatchControl1.InfoDisp1_TextBlock.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler( HatchChild_MouseLeftButtonDown );
			hatchControl1.InfoDisp1_TextBlock.MouseMove += new System.Windows.Input.MouseEventHandler( HatchChild_MouseMove );

			hatchControl1.InfoDisp3_TextBlock.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler( HatchChild_MouseLeftButtonDown );
			hatchControl1.InfoDisp3_TextBlock.MouseMove += new System.Windows.Input.MouseEventHandler( HatchChild_MouseMove );

			hatchControl1.InfoDisp2_TextBlock.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler( HatchChild_MouseLeftButtonDown );
			hatchControl1.InfoDisp2_TextBlock.MouseMove += new System.Windows.Input.MouseEventHandler( HatchChild_MouseMove );

			hatchControl1.InternalCheckBoxStackPanel.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler( HatchChild_MouseLeftButtonDown );
			hatchControl1.InternalCheckBoxStackPanel.MouseMove += new System.Windows.Input.MouseEventHandler( HatchChild_MouseMove );

			hatchControl1.ExternalCheckBoxStackPanel.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler( HatchChild_MouseLeftButtonDown );
			hatchControl1.ExternalCheckBoxStackPanel.MouseMove += new System.Windows.Input.MouseEventHandler( HatchChild_MouseMove );

			// Right-click on either check panel opens the priority dialog.
			hatchControl1.InternalCheckBoxStackPanel.MouseRightButtonDown += CheckBoxStackPanel_MouseRightButtonDown;
			hatchControl1.ExternalCheckBoxStackPanel.MouseRightButtonDown += CheckBoxStackPanel_MouseRightButtonDown;

			//文字列表示
			hatchControl1.Loaded += hatchControl1_Loaded;

			hatchControl1.InternalSelectCheckBox.IsChecked = this.InitialInternalFileCheck;
			hatchControl1.ExternalSelectCheckBox.IsChecked = this.InitialExternalFileCheck;

			hatchControl1.TextDispSelectCheckBox.IsChecked = this.InitialTextDispSelectCheck;

			// The priority flags live as bool DataContext values; the save handlers cast them back
			// with (bool).
			hatchControl1.InternalCheckColorPanel.DataContext = this.InitialInternalFilePriority;
			hatchControl1.ExternalCheckColorPanel.DataContext = this.InitialExternalFilePriority;

			// Subscribed only after the initial values above are set, so restoring DataContext
			// does not trigger a save of the very values just read.
			changeMoveEventSet();

			hatchControl1.ParentFormClose = this.Close;

			//ハサミが閉まってればタイマー停止
			standByMutex( 20, 10 );
			// Holds the name for 10 × 20 = 200 ms, then checks every 100 ms.
			mutexTimerStart( 100 );
		}
		/// <summary>
		/// Reads the stored priorities from the XML rather than from the panels; the dialog's
		/// callback writes new ones into the panels, whose DataContextChanged handlers then save
		/// them.
		/// </summary>
		private void CheckBoxStackPanel_MouseRightButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e ) {
			bool internalPriority;
			bool externalPriority;
			HatchStyleDataClass.getBothPriorityValueFromXMLStyleData( out internalPriority, out externalPriority );
			PrioritySetForm prioritySetForm = new PrioritySetForm( internalPriority, externalPriority );
			prioritySetForm.setPriority = ( inData, exData )
					=> {
						this.hatchControl1.InternalCheckColorPanel.DataContext = inData;
						this.hatchControl1.ExternalCheckColorPanel.DataContext = exData;
					};

			prioritySetForm.ShowDialog();
			prioritySetForm.Dispose();
		}

		private void changeMoveEventSet() {
			hatchControl1.HatchMainStackPanel.SizeChanged += HatchMainStackPanel_SizeChanged;
			this.hatchControl1.InternalSelectCheckBox.Click += InternalSelectCheckBox_Click;
			this.hatchControl1.ExternalSelectCheckBox.Click += ExternalSelectCheckBox_Click;
			this.hatchControl1.TextDispSelectCheckBox.Click += TextDispSelectCheckBox_Click;

			this.hatchControl1.InternalCheckColorPanel.DataContextChanged += InternalCheckColorPanel_DataContextChanged;
			this.hatchControl1.ExternalCheckColorPanel.DataContextChanged += ExternalCheckColorPanel_DataContextChanged;
			this.Move += HatchForm_Move;
		}
		/// <summary>
		/// Each save handler writes the full set: window position, both select check boxes, both
		/// priorities and the text-display flag. IsChecked.Value requires a non-null check state
		/// and the casts require bool DataContext values.
		/// </summary>
		void InternalCheckColorPanel_DataContextChanged( object sender, System.Windows.DependencyPropertyChangedEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );
		}

		void ExternalCheckColorPanel_DataContextChanged( object sender, System.Windows.DependencyPropertyChangedEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );
		}

		/// <summary>
		/// Fires on every step of a drag, so the position is saved continuously.
		/// </summary>
		private void HatchForm_Move( object sender, EventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );

		}

		private void ExternalSelectCheckBox_Click( object sender, System.Windows.RoutedEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );
		}

		private void InternalSelectCheckBox_Click( object sender, System.Windows.RoutedEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );
		}

		private void TextDispSelectCheckBox_Click( object sender, System.Windows.RoutedEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value );
		}

		/// <summary>
		/// Fits the window to the panel, then saves the panel height truncated to int, for example
		/// 120.7 becomes 120.
		/// </summary>
		private void HatchMainStackPanel_SizeChanged( object sender, System.Windows.SizeChangedEventArgs e ) {
			forFormFit();
			HatchStyleDataClass.HatchStyleDataToXML( (int)hatchControl1.HatchMainStackPanel.ActualHeight );
		}

		private void hatchControl1_Loaded( object sender, System.Windows.RoutedEventArgs e ) {
			// The setter truncates, for example 150.9 becomes 150.
			hatchControl1.sizeSetAction = ( double c ) => { hatchControl1.Height = ( int )c; };
			hatchControl1.sizeGetAction = ()
				=> { return hatchControl1.ActualHeight; };
			hatchControl1.DataContext = HatchDataBinder;


			//過去にUserControl サイズを保存していればその保存値を設定する
			this.Height = InitialFormHeight;
			// The height set just above may later be replaced by forFormFit when the panel size
			// changes.
			this.Location = InitialFormPoint;

		}

		/// <summary>
		/// Moves the window by the cursor's change since the last event and then rebases; a move
		/// from (100,100) to (105,98) shifts the window 5 right and 2 up.
		/// </summary>
		private void HatchChild_MouseMove( object sender, System.Windows.Input.MouseEventArgs e ) {
			if ( e.LeftButton == System.Windows.Input.MouseButtonState.Pressed ) {
				// フォームをドラッグ
				this.Left = this.Left + ( System.Windows.Forms.Cursor.Position.X - mousePoint.X );
				this.Top = this.Top + ( System.Windows.Forms.Cursor.Position.Y - mousePoint.Y );

				// マウス座標を書きかえる
				mousePoint = new Point( System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y );
			}
		}
		/// <summary>
		/// Screen coordinates come from the Forms cursor, not the WPF event, so they match the
		/// window's Left and Top.
		/// </summary>
		private void HatchChild_MouseLeftButtonDown( object sender, System.Windows.Input.MouseButtonEventArgs e ) {
			// クリック開始地点を記録
			mousePoint = new Point( System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y );
			this.HatchFormPoint = new Point( this.Left, this.Top );
		}

		//画像とgridのサイズが変化したstackpanel合わせようとしない方が良い
		[ComVisible( true )]
		public void forFormFit() {
			// Actual sizes are truncated to whole pixels; the host element and the window both
			// take exactly the panel's size.
			int panelWid = (int)hatchControl1.HatchMainStackPanel.ActualWidth;
			int panelHgt = (int)hatchControl1.HatchMainStackPanel.ActualHeight;
			this.elementHost1.SetBounds( 0, 0, panelWid, panelHgt );
			this.Width = panelWid;
			this.Height = panelHgt;

			// Every fit resets the three info texts to font size 100.
			hatchControl1.InfoDisp1_TextBlock.FontSize = 100;
			hatchControl1.InfoDisp3_TextBlock.FontSize = 100;
			hatchControl1.InfoDisp2_TextBlock.FontSize = 100;
		}

		/// <summary>
		/// Saves the final state before the window goes away.
		/// </summary>
		private void HatchForm_FormClosing( object sender, FormClosingEventArgs e ) {
			HatchStyleDataClass.HatchStyleDataToXML(
				new System.Drawing.Point( this.Left, this.Top ),
				hatchControl1.InternalSelectCheckBox.IsChecked.Value,
				hatchControl1.ExternalSelectCheckBox.IsChecked.Value,
				(bool)hatchControl1.InternalCheckColorPanel.DataContext,
				(bool)hatchControl1.ExternalCheckColorPanel.DataContext,
				hatchControl1.TextDispSelectCheckBox.IsChecked.Value
				);
		}

		/// <summary>
		/// Exceptions from releasing or closing the mutex are ignored so closing always completes.
		/// </summary>
		private void HatchForm_FormClosed( object sender, FormClosedEventArgs e ) {
			mutexTimer.Dispose();
			try {
				this.phfObjMutex.ReleaseMutex();
				this.phfObjMutex.Close();
			}
			catch {
			}
		}


		/// <summary>
		/// Plain property bag with no change notification; the control reads these three strings
		/// through its DataContext.
		/// </summary>
		[ComVisible( true )]
		public class HatchControlDataBindingClass {
			[ComVisible( true )]
			public string MarkString { get; set; }
			[ComVisible( true )]
			public string MarkOutputInfoText { get; set; }
			[ComVisible( true )]
			public string FileInfoText { get; set; }
		}
	}
}
