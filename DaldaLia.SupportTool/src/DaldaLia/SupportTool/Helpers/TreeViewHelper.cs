/*
 * Supplies attached properties for TreeViewItem. IsMouseDirectlyOverItem is a read-only flag that
 * is true only on the innermost item under the mouse; ExpandingBehaviour and SelectingBehaviour
 * run a command when an item expands or is selected. On every TreeViewItem mouse enter or leave,
 * the previous item is cleared and a private bubbling event is raised from the element under the
 * mouse. The first TreeViewItem that event reaches becomes lastMouseOverItem. The flag's value
 * comes from coercion against that shared field, so invalidating the property is what updates it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DaldaLia.SupportTool.Helpers {
    internal static class TreeViewHelper {
        #region Private Members

        /// <summary>
        /// The one item currently flagged as directly under the mouse, shared by every tree in the
        /// process. It is null between leaving one item and the bubbling event reaching the next.
        /// </summary>
        private static TreeViewItem lastMouseOverItem = null;
        /// <summary>
        /// Registered read-only so only this class can change it. The coerce callback, not a stored
        /// value, decides true or false for each item.
        /// </summary>
        private static readonly DependencyPropertyKey IsMouseDirectlyOverItemPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
                                                                                                        "IsMouseDirectlyOverItem",
                                                                                                        typeof(bool),
                                                                                                        typeof(TreeViewHelper),
                                                                                                        new FrameworkPropertyMetadata(null, CoerceIsMouseDirectlyOverItem));
        /// <summary>
        /// Raised only from the mouse handler, to find which TreeViewItem contains the element
        /// under the mouse; it bubbles upward from that element.
        /// </summary>
        private static readonly RoutedEvent LostMouseOverEvent = EventManager.RegisterRoutedEvent("LostMouseOver", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewHelper));

        public static readonly DependencyProperty IsMouseDirectlyOverItemProperty = IsMouseDirectlyOverItemPropertyKey.DependencyProperty;

        #endregion
        #region Public Members

        public static readonly DependencyProperty ExpandingBehaviourProperty = DependencyProperty.RegisterAttached("ExpandingBehaviour",
                                                                                                                    typeof(ICommand),
                                                                                                                    typeof(TreeViewHelper),
                                                                                                                    new PropertyMetadata(new PropertyChangedCallback(HandleExpandingBehaviourChange)));

        public static readonly DependencyProperty SelectingBehaviourProperty = DependencyProperty.RegisterAttached("SelectingBehaviour",
                                                                                                                    typeof(ICommand),
                                                                                                                    typeof(TreeViewHelper),
                                                                                                                    new PropertyMetadata(new PropertyChangedCallback(HandleSelectingBehaviourChange)));

        public static readonly DependencyProperty SelectingBehaviourParameterProperty = DependencyProperty.RegisterAttached("SelectingBehaviourParameter",
                                                                                                                    typeof(object),
                                                                                                                    typeof(TreeViewHelper),
                                                                                                                    new UIPropertyMetadata(null));
        #endregion

        #region Construtores

        static TreeViewHelper() {
            // Passing true makes the handler run even when another handler has already marked the
            // mouse event handled, so the flag updates on every enter and leave.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), TreeViewItem.MouseEnterEvent, new MouseEventHandler(HandleMouseOverChanged), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), TreeViewItem.MouseLeaveEvent, new MouseEventHandler(HandleMouseOverChanged), true);
            // Registered without handledEventsToo, so once the innermost TreeViewItem marks the
            // event handled, the outer items do not receive it.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), LostMouseOverEvent, new RoutedEventHandler(HandleMouseOverChanged));
        }

        #endregion

        #region Métodos

        public static bool GetIsMouseDirectlyOverItem(DependencyObject sTreeViewItem) {
            return (bool)sTreeViewItem.GetValue(IsMouseDirectlyOverItemProperty);
        }

        #endregion

        #region System Methods

        #region Propriedades da dependencia IsMouseDirectlyOverItem


        /// <summary>
        /// An item equal to the stored lastMouseOverItem coerces to true and every other item to
        /// false, whatever value was set. Calling InvalidateProperty re-runs this check.
        /// </summary>
        private static object CoerceIsMouseDirectlyOverItem(DependencyObject sItem, object baseValue) {
            if ((sItem == lastMouseOverItem)) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Reached by the bubbling LostMouseOver event on the nearest TreeViewItem ancestor of the
        /// element under the mouse. Storing the item before invalidating makes its coercion return
        /// true. Setting Handled stops the event, so parent items, such as the folder that holds a
        /// hovered leaf, keep false.
        /// </summary>
        private static void HandleMouseOverChanged(object sTreeViewItem, RoutedEventArgs e2) {
            lastMouseOverItem = (sTreeViewItem as TreeViewItem);
            lastMouseOverItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
            e2.Handled = true;
        }

        /// <summary>
        /// The previous item is cleared before its property is invalidated, so its coercion sees a
        /// different stored item and returns false. The event is then raised from
        /// Mouse.DirectlyOver; when nothing is under the mouse, no item gets the flag.
        /// </summary>
        private static void HandleMouseOverChanged(object sTreeViewItem, MouseEventArgs e2) {
            lock ((IsMouseDirectlyOverItemProperty)) {
                if ((lastMouseOverItem != null)) {
                    DependencyObject oldMouseOverItem = lastMouseOverItem;
                    lastMouseOverItem = null;
                    oldMouseOverItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
                }
                IInputElement oDirectlyOverItem = Mouse.DirectlyOver;
                if ((oDirectlyOverItem != null)) {
                    RoutedEventArgs e3 = new RoutedEventArgs(LostMouseOverEvent);
                    oDirectlyOverItem.RaiseEvent(e3);
                }
            }
        }

        #endregion

        #region Propriedades da dependencia ExpandingBehaviour

        public static void SetExpandingBehaviour(DependencyObject sSelector, ICommand value) {
            sSelector.SetValue(ExpandingBehaviourProperty, value);
        }

        public static ICommand GetExpandingBehaviour(DependencyObject sSelector) {
            return (ICommand)sSelector.GetValue(ExpandingBehaviourProperty);
        }

        /// <summary>
        /// When the command is set on a TreeViewItem, expanding that item calls Execute with the
        /// item itself. A value that is not an ICommand adds nothing. Each command assignment adds
        /// its own Expanded handler, and handlers from earlier assignments stay attached.
        /// </summary>
        private static void HandleExpandingBehaviourChange(DependencyObject sObject, DependencyPropertyChangedEventArgs e) {
            TreeViewItem item = sObject as TreeViewItem;
            if (item != null) {
                ICommand oCommand = e.NewValue as ICommand;
                if ((oCommand != null)) {
                    // CanExecute is not checked before Execute.
                    item.Expanded += (o, e2) => oCommand.Execute(item);
                }
            }
        }

        #endregion

        #region Propriedades da dependencia SelectingBehaviour

        public static void SetSelectingBehaviour(DependencyObject sSelector, ICommand value) {
            sSelector.SetValue(SelectingBehaviourProperty, value);
        }

        /// <summary>
        /// Wires Selected the same way: selecting the item runs the command with the item as its
        /// parameter. Selected is a bubbling routed event, so selecting a child also reaches this
        /// handler on its parent items and runs their commands, unless some handler marks the event
        /// handled.
        /// </summary>
        private static void HandleSelectingBehaviourChange(DependencyObject sObject, DependencyPropertyChangedEventArgs e) {
            TreeViewItem sItem = sObject as TreeViewItem;
            if (sItem != null) {
                ICommand oCommand = e.NewValue as ICommand;
                if ((oCommand != null)) {
                    sItem.Selected += (o, e2) => oCommand.Execute(sObject);
                }
            }

        }

        #endregion

        #region Propriedades da dependencia SelectingBehaviourParameter

        public static object GetSelectingBehaviourParameter(DependencyObject sObject, ICommand value) {
            // Returns the object's SelectingBehaviourParameter value, which is null unless it has
            // been set.
            return sObject.GetValue(SelectingBehaviourParameterProperty);
        }

        public static void SetSelectingBehaviourParameter(DependencyObject sObject, ICommand value) {
            sObject.SetValue(SelectingBehaviourParameterProperty, value);
        }

        #endregion

        #endregion
    }
}
