/*
 * Event data holding one or two values fixed at construction. Unlike clsEventArgs, handlers cannot
 * replace them.
 */
namespace PWDCWPF.Classes.General
{
	public class clsReadonlyEventArgs<T> : System.EventArgs
	{
		private T m_Parameter;

		public T Parameter => m_Parameter;

		public clsReadonlyEventArgs(T input)
		{
			m_Parameter = input;
		}
	}
	public class clsReadonlyEventArgs<T1, T2> : System.EventArgs
	{
		private T1 m_Parameter1;

		private T2 m_Parameter2;

		public T1 Parameter1 => m_Parameter1;

		public T2 Parameter2 => m_Parameter2;

		public clsReadonlyEventArgs(T1 input1, T2 input2)
		{
			m_Parameter1 = input1;
			m_Parameter2 = input2;
		}
	}
}
