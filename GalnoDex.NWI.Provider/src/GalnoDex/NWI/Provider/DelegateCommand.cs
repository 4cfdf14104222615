using System;
using System.Windows.Input;

namespace GalnoDex.NWI.Provider
{
    /// <summary>
    /// A command that can always run and runs CommandAction.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            CommandAction();
        }
    }
}
