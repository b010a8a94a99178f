/*
 * Event data that carries one value of any type, which handlers may read and replace.
 */
namespace PWDCWPF.Classes.General
{
	public class clsEventArgs<T> : System.EventArgs
	{
		private T m_Parameter;

		public T Parameter
		{
			get
			{
				return m_Parameter;
			}
			set
			{
				m_Parameter = value;
			}
		}

		public clsEventArgs(T input)
		{
			Parameter = input;
		}
	}
}
