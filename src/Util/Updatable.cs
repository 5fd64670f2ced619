/*
 * Declares a single contract: a parameterless Update method that returns nothing.
 */
namespace Util
{
	public interface Updatable
	{
		void Update();
	}
}
