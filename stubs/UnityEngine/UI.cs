// Stand-in for Unity's UI namespace (UnityEngine.UI): the scripts import it but use nothing from it.
namespace UnityEngine.UI
{
}
