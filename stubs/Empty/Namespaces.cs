// Stand-in for namespaces that the game's usings name but nothing of which is used (DOTween, SmartLocalization, ...): one placeholder type each.
namespace DG.Tweening { internal static class EmptyNamespace { } }
namespace SmartLocalization { internal static class EmptyNamespace { } }
namespace UnityEngine.SceneManagement { internal static class EmptyNamespace { } }
namespace UnityEngine.EventSystems { internal static class EmptyNamespace { } }
namespace UnityEngine.Purchasing.Security { internal static class EmptyNamespace { } }
namespace PelbeLor.Library.GoogleServices { internal static class EmptyNamespace { } }
