/*
 * Contract for a language object that exposes an ID and an Update method.
 */
namespace IxmeLix5
{
	public interface IPWLanguage
	{
		void Update();
		string ID
		{
			get;
		}
	}
}
