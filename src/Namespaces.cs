// Namespaces the scripts import without taking anything from them by name. A namespace exists
// only once it holds a type, hence the marker in each.
namespace Assets.All_Scripts.Options { internal static class NamespaceMarker { } }
namespace Assets.All_Scripts.scenes { internal static class NamespaceMarker { } }
namespace Assets.Scripts.All_Scripts { internal static class NamespaceMarker { } }
namespace DataBase { internal static class NamespaceMarker { } }
namespace Popups { internal static class NamespaceMarker { } }
namespace Inputs { internal static class NamespaceMarker { } }
namespace Weapons { internal static class NamespaceMarker { } }
namespace Sounds { internal static class NamespaceMarker { } }
