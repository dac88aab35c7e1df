// Stand-in for the Boo runtime of UnityScript (absent here): the interface of a callable value.
namespace Boo.Lang
{
	/// <summary>Something that can be called with a list of arguments, as UnityScript functions are.</summary>
	public interface ICallable
	{
		object Call(object[] args);
	}
}
