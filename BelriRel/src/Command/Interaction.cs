/*
 * Attached properties that let XAML bind view events and state to view-model values. Loaded and
 * SelectionChanged hook an event once and, when it fires, run whatever command the property holds
 * at that moment. DialogResult pushes a bound value onto its Window. Password keeps a two-way
 * binding in step with the PasswordBox's text by changing its PasswordChanged subscription around
 * each write.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BelriRel.Command
{
    /// <summary>
    /// Attached properties that join views to their view models: a command run on Loaded or on
    /// SelectionChanged, a window closed by its DialogResult, and a PasswordBox's password.
    /// </summary>
    public static class Interaction
    {
        /// <summary>
        /// The handler is added when the old value is null. It reads the property when the event
        /// fires, so swapping one command for another needs no new handler. The target must be a
        /// FrameworkElement, or the cast throws.
        /// </summary>
        public static readonly DependencyProperty LoadedProperty = DependencyProperty.RegisterAttached("Loaded", typeof(ICommand), typeof(Interaction),
            new PropertyMetadata(null, (d, e) => { if (e.OldValue == null) ((FrameworkElement)d).Loaded += (s, a) => Execute(d, LoadedProperty); }));

        /// <summary>
        /// The same pattern as Loaded, but the cast requires a Selector such as a ListBox or
        /// ComboBox.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached("SelectionChanged", typeof(ICommand), typeof(Interaction),
            new PropertyMetadata(null, (d, e) => { if (e.OldValue == null) ((Selector)d).SelectionChanged += (s, a) => Execute(d, SelectionChangedProperty); }));

        /// <summary>
        /// A null new value is ignored. Setting Window.DialogResult closes a window shown with
        /// ShowDialog, and it throws for one that was not.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached("DialogResult", typeof(bool?), typeof(Interaction),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue != null) ((System.Windows.Window)d).DialogResult = (bool?)e.NewValue; }));

        /// <summary>
        /// Binds two-way by default, so a plain binding in XAML carries typed text back to the
        /// source.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(Interaction),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        public static ICommand GetLoaded(DependencyObject d) { return (ICommand)d.GetValue(LoadedProperty); }
        public static void SetLoaded(DependencyObject d, ICommand value) { d.SetValue(LoadedProperty, value); }
        public static ICommand GetSelectionChanged(DependencyObject d) { return (ICommand)d.GetValue(SelectionChangedProperty); }
        public static void SetSelectionChanged(DependencyObject d, ICommand value) { d.SetValue(SelectionChangedProperty, value); }
        public static bool? GetDialogResult(DependencyObject d) { return (bool?)d.GetValue(DialogResultProperty); }
        public static void SetDialogResult(DependencyObject d, bool? value) { d.SetValue(DialogResultProperty, value); }
        public static string GetPassword(DependencyObject d) { return (string)d.GetValue(PasswordProperty); }
        public static void SetPassword(DependencyObject d, string value) { d.SetValue(PasswordProperty, value); }

        /// <summary>
        /// The command receives a null parameter, both for CanExecute and for Execute, and nothing
        /// runs when no command is set.
        /// </summary>
        private static void Execute(DependencyObject d, DependencyProperty property)
        {
            ICommand command = (ICommand)d.GetValue(property);
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <summary>Puts the bound value into the PasswordBox, and from then on each typed change back into the binding.</summary>
        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = (PasswordBox)d;
            // Unhooking first keeps the write below from raising PasswordChanged and feeding it
            // back into the property. Removing before adding also leaves exactly one subscription
            // after each change.
            box.PasswordChanged -= PasswordBox_PasswordChanged;
            // Typed text reaches this callback with a value equal to the box's text, so the box is
            // not rewritten, which would move the caret to the start.
            if (box.Password != (string)e.NewValue)
            {
                box.Password = (string)e.NewValue ?? string.Empty;
            }
            box.PasswordChanged += PasswordBox_PasswordChanged;
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = (PasswordBox)sender;
            // Writing to the attached property updates the two-way binding's source and comes back
            // through OnPasswordChanged.
            box.SetValue(PasswordProperty, box.Password);
        }
    }
}
