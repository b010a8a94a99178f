/*
 * Wraps either a parameterless delegate or one that takes the command parameter as a WPF ICommand,
 * and CanExecute is true whenever a delegate was given.
 */
using System;
using System.Windows.Input;

namespace IxmeLix.WPF.Classes.General
{
  public class clsCommand : ICommand
  {
    private System.Action m_Action;
    private Action<object> m_ActionParameter;

    public clsCommand(System.Action action)
    {
      m_Action = action;
    }

    public clsCommand(Action<object> action)
    {
      m_ActionParameter = action;
    }

    public bool CanExecute(object parameter)
    {
      return m_Action != null || m_ActionParameter != null;
    }

    public event EventHandler CanExecuteChanged;

    public void Execute(object parameter)
    {
      // The parameterless delegate takes precedence, so the parameter only reaches the
      // Action<object> form.
      if (m_Action != null)
      {
        m_Action();
      }
      else
      {
        m_ActionParameter(parameter);
      }
    }
  }
}
