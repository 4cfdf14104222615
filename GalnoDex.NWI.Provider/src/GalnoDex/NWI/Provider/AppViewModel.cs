/*
 * Bindable state for the tray icon: setting TooltipText raises PropertyChanged so bound UI
 * refreshes, and ExitApplicationCommand shuts the current WPF application down.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;


namespace GalnoDex.NWI.Provider
{
    [ExcludeFromCodeCoverage]
    public class AppViewModel : INotifyPropertyChanged
    {
        private string tooltipText;
        public event PropertyChangedEventHandler PropertyChanged;

        public string TooltipText
        {
            get { return tooltipText; }
            set
            {
                tooltipText = value;
                // Passes the name explicitly, although CallerMemberName would supply "TooltipText"
                // here anyway.
                OnPropertyChanged(nameof(TooltipText));
            }
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public ICommand ExitApplicationCommand
        {
            get
            {
                // Each read of the property builds a new DelegateCommand.
                return new DelegateCommand { CommandAction = () => System.Windows.Application.Current.Shutdown() };
            }
        }
    }
}
