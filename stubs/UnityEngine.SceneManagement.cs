// Stand-in for the Unity engine: Outro.cs names this namespace.
namespace UnityEngine.SceneManagement
{
}
