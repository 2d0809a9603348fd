// Namespaces of packages that the scripts name in using directives but never call: Ookii.Dialogs,
// SimpleJSON, FrostweepGames.VoicePro with its Codecs, and UnityEngine.Networking. A namespace is only
// seen from another assembly through a type in it, so each holds an empty one.
namespace Ookii.Dialogs { internal static class Namespace { } }
namespace SimpleJSON { internal static class Namespace { } }
namespace FrostweepGames.VoicePro { internal static class Namespace { } }
namespace FrostweepGames.VoicePro.Codecs { internal static class Namespace { } }
namespace UnityEngine.Networking { internal static class Namespace { } }
