/*
 * Extension methods that walk the WPF visual tree below an element. Children yields an element's
 * direct visual children from VisualTreeHelper. Descendants recurses through them depth-first, and
 * the generic overloads filter either sequence by type with OfType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;


namespace EPPProLib
{
    public static class DependencyObjectExtensionsClass
    {
        public static IEnumerable<DependencyObject> Children(this DependencyObject obj)
        {
            // These are iterator methods, so a null obj throws only when enumeration starts, not
            // at the call; the generic overloads inherit this because they wrap these iterators.
            if (obj == null) throw new ArgumentNullException("obj");

            var c = VisualTreeHelper.GetChildrenCount(obj);
            if (c == 0) yield break;

            for (int i = 0; i < c; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null) yield return child;
            }
        }

        public static IEnumerable<DependencyObject> Descendants(this DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            foreach (var child in obj.Children())
            {
                yield return child;
                // Each child is yielded before its own subtree, so the order is pre-order: a panel
                // with children A (holding A1) and B gives A, A1, B.
                foreach (var c in child.Descendants()) yield return c;
            }
        }

        public static IEnumerable<T> Children<T>(this DependencyObject obj) where T : DependencyObject
        {
            return obj.Children().OfType<T>();
        }

        public static IEnumerable<T> Descendants<T>(this DependencyObject obj) where T : DependencyObject
        {
            return obj.Descendants().OfType<T>();
        }
    }
}
