// Stands in for Unity's uGUI: the namespace UnityEngine.UI, which five scripts import but none uses (a namespace needs a type to exist).
namespace UnityEngine.UI
{
	static class NamespaceMarker { }
}
