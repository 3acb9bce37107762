/*
 * Builds a tree view item whose header is a horizontal panel holding a small flag image followed
 * by a text label. The image's Uid records one of four flag states (two numbered kinds, each on or
 * off), and getTreeViewItemImage maps a state name to the Uid and bitmap shown. A left click on
 * the image swaps it for a new image in the opposite state. When the item's parent has one of two
 * particular labels, switching an item on also switches its siblings off, so the clicked item is
 * the only one on among them. The accessors read or replace the label and the image by scanning
 * the header's children.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;//for comVisible

namespace EPPProLib
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class myTreeviewItem : TreeViewItem
    {
        /// <summary>
        /// The four Uid values of the flag image; the "01"/"02" suffix picks the bitmap pair, and
        /// DefaultUidOfImage relies on that substring.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        private const string flagOn01 = "flagOn01";
        [System.Runtime.InteropServices.ComVisible(true)]
        private const string flagOff01 = "flagOff01";
        [System.Runtime.InteropServices.ComVisible(true)]
        private const string flagOn02 = "flagOn02";
        [System.Runtime.InteropServices.ComVisible(true)]
        private const string flagOff02 = "flagOff02";
         
        public myTreeviewItem(string itemTitle,  string imageUid)
        {
            initializeTreeViewItem(itemTitle,  imageUid);
        }
        /// <summary>
        /// The accessors below assume Header stays this StackPanel, with the first Image child as
        /// the flag and the first TextBlock as the label, and they cast without checks.
        /// </summary>
        private void initializeTreeViewItem(string itemTitle, string imageUid)
        {
            StackPanel itemStackPanel = new StackPanel();
            itemStackPanel.Orientation = Orientation.Horizontal;
            itemStackPanel.Margin = new System.Windows.Thickness(2);
            Image itemImage = new Image();
                // An imageUid outside the four constants falls to the default branch and becomes
                // flagOn01.
                getTreeViewItemImage(ref itemImage, imageUid);
                itemImage.Width = 18;
                itemImage.Height = 18;
                // Every image that replaces this one must get this handler again, because a click
                // swaps in a fresh Image object.
                itemImage.MouseLeftButtonUp += itemImage_MouseLeftButtonUp;
            itemStackPanel.Children.Add(itemImage);
            TextBlock itemTextBlock = new TextBlock();
                itemTextBlock.Text = itemTitle;
                itemTextBlock.FontSize = 16;
            itemStackPanel.Children.Add(itemTextBlock);
            // A right-click anywhere on the header marks this item selected.
            itemStackPanel.MouseRightButtonDown += itemStackPanel_MouseRightButtonDown;
            this.Header = itemStackPanel;
        }
        
        #region//accessors
        [System.Runtime.InteropServices.ComVisible(true)]
        public myTreeviewItem topTreeViewItem 
        {
            get 
            { 
                // Goes up one level only: a grandchild item returns its direct parent, not the
                // root, and an item whose parent is not a myTreeviewItem returns itself.
                if (Parent != null)
                {
                    if (Parent is myTreeviewItem) 
                        return Parent as myTreeviewItem;
                }
                
                return this;
            }
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public string textOfTextBlock 
        {
            set
            {
                // Only the first TextBlock is changed; if there is none, the assignment does
                // nothing.
                foreach (var item in ((this.Header as StackPanel).Children))
                {
                    if (item is TextBlock)
                    {
                        (item as TextBlock).Text = value;
                        break;
                    }
                }
            }

            get 
            {
                // Stays empty when the header has no TextBlock.
                string retVal = "";
                foreach (var item in ((this.Header as StackPanel).Children))
                {
                    if (item is TextBlock)
                    {
                        retVal = (item as TextBlock).Text;
                        break;
                    }
                }
                return retVal;
            }
            
        }
            
        [System.Runtime.InteropServices.ComVisible(true)]
        public string uidOfImage 
        {
            get
            {
                // Stays empty when the header has no Image.
                string flag = "";
                foreach (var item in ((this.Header as StackPanel).Children))
                {
                    if (item is Image)
                    {
                        flag = (item as Image).Uid;
                        break;
                    }
                }
                return flag;
            }

            set 
            {
                // The image is replaced rather than edited, and the loop stops right after Remove
                // and Insert because the collection being enumerated has just changed.
                foreach (var item in ((this.Header as StackPanel).Children))
                {
                    Image itemImage;
                    if (item is Image)
                    {
                        itemImage = new Image();
                        getTreeViewItemImage(ref itemImage, value);
                        itemImage.MouseLeftButtonUp += itemImage_MouseLeftButtonUp;
                        (this.Header as StackPanel).Children.Remove(item as Image);
                        (this.Header as StackPanel).Children.Insert(0, itemImage);
                        break;
                    }
                }
            }
        }
            
        [System.Runtime.InteropServices.ComVisible(true)]
        public string DefaultUidOfImage
        {
            // Maps any state to the on state of the same kind, e.g. "flagOff02" contains "02" and
            // gives flagOn02; a Uid with neither suffix gives an empty string.
            get { return (uidOfImage.IndexOf("01") >= 0) ? flagOn01 : ((uidOfImage.IndexOf("02") >= 0) ? flagOn02 : ""); }
        }
        #endregion


        #region//events
        private void itemStackPanel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        private void itemImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sender is the flag image, its parent is the header panel, the panel's parent is this
            // item, and that item's parent is PItem.
            StackPanel itemStackPanel = (sender as Image).Parent as StackPanel;
            bool flag = false;
            // If any link is missing or of another type (e.g. a top-level item whose parent is not
            // a myTreeviewItem), the cast yields null and the exception is swallowed, leaving flag
            // false so only this item toggles.
            try
            {
                myTreeviewItem PItem = (itemStackPanel.Parent as myTreeviewItem).Parent as myTreeviewItem;
                //if tha parent item is "前方挿入文字列"
                if (PItem.textOfTextBlock.Equals("前方挿入文字列") || PItem.textOfTextBlock.Equals("後方挿入文字列"))
                { 
                    flag = true;
                }
            }catch(Exception){}
            
            Image newImageData = new Image();
            Image imageData = sender as Image;
                // Reverse mode gives the opposite state of the same kind, e.g. flagOff01 becomes
                // flagOn01 with TreeViewFlag01.bmp.
                getTreeViewItemImage(ref newImageData, imageData.Uid,true);
                newImageData.Width = 18;
                newImageData.Height = 18;
                newImageData.MouseLeftButtonUp += itemImage_MouseLeftButtonUp;
            // Removing and reinserting at index 0 keeps the image ahead of the text.
            itemStackPanel.Children.Remove(sender as Image);
            itemStackPanel.Children.Insert(0, newImageData);

            if (flag)
            { 
                //only when the image.uid changes from off to on
                if (imageData.Uid == flagOff01 || imageData.Uid == flagOff02)
                {
                    //(image.uid == off) => select me only
                    myTreeviewItem thisItem =  itemStackPanel.Parent as myTreeviewItem;
                    // Each sibling gets the old off Uid through the uidOfImage setter, which does
                    // not reverse it, e.g. clicking a flagOff02 item turns it to flagOn02 and its
                    // siblings to flagOff02.
                    foreach (var item in (thisItem.Parent as myTreeviewItem).Items)
                    {
                        //deselect the remaining items
                        if(thisItem != (item as myTreeviewItem))
                            (item as myTreeviewItem).uidOfImage = imageData.Uid;
                    }
                }
            }
        }
        #endregion
        #region//method
        /// <summary>
        /// Only sets Uid and Source on the passed Image; the reference is not replaced, and size
        /// and event handlers are left to the caller.
        /// </summary>
        public void getTreeViewItemImage(ref Image imageData, string imageUid, bool reverseFlag = false)
        {
            if (reverseFlag)
            {
                switch (imageUid)
                {
                    case flagOn01:
                        imageData.Uid = flagOff01;
                        imageData.Source = new BitmapImage(new Uri(@"Image/flagOffBitmap01.bmp", UriKind.Relative));
                        break;
                    case flagOn02:
                        imageData.Uid = flagOff02;
                        imageData.Source = new BitmapImage(new Uri(@"Image/flagOffBitmap02.bmp", UriKind.Relative));
                        break;
                    case flagOff01:
                        imageData.Uid = flagOn01;
                        imageData.Source = new BitmapImage(new Uri(@"Image/TreeViewFlag01.bmp", UriKind.Relative));
                        break;
                    case flagOff02:
                        imageData.Uid = flagOn02;
                        imageData.Source = new BitmapImage(new Uri(@"Image/TreeViewFlag02.bmp", UriKind.Relative));
                        break;
                    // Any other value in reverse mode yields the off state of kind 02.
                    default://dummy
                        imageData.Uid = flagOff02;
                        imageData.Source = new BitmapImage(new Uri(@"Image/flagOffBitmap02.bmp", UriKind.Relative));
                        break;
                }
                return;
            }

            // Without reversal, the Uid is kept as given and only the matching bitmap is chosen.
            switch (imageUid)
	        {
                case flagOn01:
                    imageData.Uid = flagOn01;
                    imageData.Source = new BitmapImage(new Uri(@"Image/TreeViewFlag01.bmp", UriKind.Relative));
                    break;
                case flagOn02:
                    imageData.Uid = flagOn02;
                    imageData.Source = new BitmapImage(new Uri(@"Image/TreeViewFlag02.bmp", UriKind.Relative));
                    break;
                case flagOff01:
                    imageData.Uid = flagOff01;
                    imageData.Source = new BitmapImage(new Uri(@"Image/flagOffBitmap01.bmp", UriKind.Relative));
                    break;
                case flagOff02:
                    imageData.Uid = flagOff02;
                    imageData.Source = new BitmapImage(new Uri(@"Image/flagOffBitmap02.bmp", UriKind.Relative));
                    break;
                // Any other value yields the on state of kind 01.
                default://dummy
                    imageData.Uid = flagOn01;
                    imageData.Source = new BitmapImage(new Uri(@"Image/TreeViewFlag01.bmp", UriKind.Relative));
                    break;
	        }
        }
    
        #endregion

    }
}
