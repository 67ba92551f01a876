/*
 * An empty subclass giving UI types the same hand-placed singleton behaviour.
 */
namespace RalraLia.UI
{
	public class ManualSingletonUI<T> : ManualSingletonMono<T> where T : ManualSingletonUI<T>
	{
	}
}
