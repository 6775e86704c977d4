/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace DataPool.Common {
	public class RegisterProjectPropertyQueryAction {
		public RegisterProjectPropertyQueryAction()
		{
		}
	}
}
