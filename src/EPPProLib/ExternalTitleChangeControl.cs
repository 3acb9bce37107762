/*
 * WPF user control for editing a group title and its tooltip. The values it shows come from a
 * BindDataClass instance that the hosting form assigns as its DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

using System.Windows.Threading;

using System.Runtime.InteropServices;

namespace EPPProLib
{
    /// <summary>
    /// ExternalTitleChangeControl.xaml の相互作用ロジック
    /// </summary>
    /// 
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class ExternalTitleChangeControl : UserControl
    {
        #region "データバインドクラス定義"
        /// <summary>
        /// Plain settable properties with no change notification; the form copies them back to the
        /// file item only when OK is pressed.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public class BindDataClass
        {
            /// <summary>
            /// グループタイトル
            /// </summary>
            public String TitleText { get; set; }
            /// <summary>
            /// ツールチップテキスト
            /// </summary>
            public String ToolTipText { get; set; }
        }
        #endregion


        public ExternalTitleChangeControl()
        {
            InitializeComponent();
        }
    }
}
