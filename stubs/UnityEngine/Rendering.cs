// Stand-in for Unity's rendering types (UnityEngine): they hold values; nothing is drawn.
namespace UnityEngine
{
    public class Material : Object { }
}
