/*
 * Shows a modal dialog whose text is built from a three-line message, with the first and third
 * lines in bold and the second plain. The OK button closes it when clicked, and so do Return,
 * Space or Escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ShellArchive
{
    /// <summary>
    /// Interaktionslogik für InformationWindow.xaml
    /// </summary>
    public partial class InformationWindow : Window
    {
        public InformationWindow(String message)
        {
            InitializeComponent();

            // The message must contain at least two CRLF breaks; with fewer, indexing lines[1] or
            // lines[2] throws.
            string[] lines = message.Split(new[] { "\r\n" }, StringSplitOptions.None);

            lbText.Inlines.Add(new Bold(new Run(lines[0] + "\r\n\r\n")));
            lbText.Inlines.Add(new Run(lines[1] + "\r\n\r\n"));
            lbText.Inlines.Add(new Bold(new Run(lines[2])));

            btOK.Focus();


        }

        public static bool ShowMessageBox(String message)
        {
            InformationWindow window = new InformationWindow(message);
            // DialogResult is never set, so closing the window makes this return false.
            return window.ShowDialog().Value;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btOK_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }
    }
}
