// Stand-in placeholders: the samples import these SDK namespaces without using a type from
// them, and a namespace must hold a public type to be importable.
namespace DevelopLibrary.Actions { public static class ActionsNamespace { } }
namespace DevelopLibrary.Charts { public static class ChartsNamespace { } }
namespace DevelopLibrary.Framework { public static class FrameworkNamespace { } }
namespace DevelopLibrary.Indicator { public static class IndicatorNamespace { } }
namespace DevelopLibrary.Database { public static class DatabaseNamespace { } }
namespace DevelopLibrary.Global { public static class GlobalNamespace { } }
namespace DevelopLibrary.TradingEngine { public static class TradingEngineNamespace { } }
namespace DevelopLibrary.GUIControl { public static class GUIControlNamespace { } }
namespace DevelopLibrary.Messenger { public static class MessengerNamespace { } }
namespace DevelopLibrary.Optimizer { public static class OptimizerNamespace { } }
namespace DevelopLibrary.Security { public static class SecurityNamespace { } }
namespace DevelopLibrary.Serialization { public static class SerializationNamespace { } }
namespace DevelopLibrary.DevelopAPI.FRAME { public static class FrameNamespace { } }
