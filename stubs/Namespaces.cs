// Stand-in for outside namespaces that the scripts import but use nothing from: MelmeTor.*, SimpleJson,
// PayPlatInfo, Module.Log, DataTable, ItemLib, Net, Iparam, SNet, XFace, Table, Utils, Util, NS_Map.
// A namespace exists only with a type in it, so each holds one empty internal marker.
namespace MelmeTor.Debug { class Marker { } }
namespace MelmeTor.File { class Marker { } }
namespace MelmeTor.Tcp { class Marker { } }
namespace MelmeTor.BitConverter { class Marker { } }
namespace MelmeTor.ZLib { class Marker { } }
namespace MelmeTor.Http { class Marker { } }
namespace MelmeTor.Tools { class Marker { } }
namespace MelmeTor.Encode { class Marker { } }
namespace SimpleJson { class Marker { } }
namespace PayPlatInfo { class Marker { } }
namespace Module.Log { class Marker { } }
namespace DataTable { class Marker { } }
namespace ItemLib { class Marker { } }
namespace Net { class Marker { } }
namespace Iparam { class Marker { } }
namespace SNet { class Marker { } }
namespace XFace { class Marker { } }
namespace Table { class Marker { } }
namespace Utils { class Marker { } }
namespace Util { class Marker { } }
namespace NS_Map { class Marker { } }
