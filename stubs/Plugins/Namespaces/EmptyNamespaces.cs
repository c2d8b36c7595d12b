// Stand-in: namespaces that scripts import without using a symbol (a namespace exists only when it holds a type).
namespace com.alvibex.IAP { internal static class NamespaceMarker {} }
namespace com.bemxh.util { internal static class NamespaceMarker {} }
namespace com.bemxh.proto { internal static class NamespaceMarker {} }
namespace com.oh.processor { internal static class NamespaceMarker {} }
namespace ExitGames.Client.Photon { internal static class NamespaceMarker {} }
namespace BemeLib { internal static class NamespaceMarker {} }
namespace BemLib.MiniPoker { internal static class NamespaceMarker {} }
namespace tenthree { internal static class NamespaceMarker {} }
namespace TienLenSolo { internal static class NamespaceMarker {} }
namespace sdgame { internal static class NamespaceMarker {} }
namespace bem.com { internal static class NamespaceMarker {} }
namespace P31 { internal static class NamespaceMarker {} }
namespace P31WinPhoneSocialNetworking { internal static class NamespaceMarker {} }
namespace Bump.Collection { internal static class NamespaceMarker {} }
namespace LitJson { internal static class NamespaceMarker {} }
