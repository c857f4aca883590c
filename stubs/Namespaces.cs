// Stands in for the Unity engine's script namespaces that the game's files import; nothing in them is used.
namespace Boo.Lang { internal class Placeholder { } }
namespace UnityScript.Lang { internal class Placeholder { } }
namespace Prime31 { internal class Placeholder { } }
