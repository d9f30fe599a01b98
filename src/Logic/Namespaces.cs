// 有的脚本引用了这些命名空间却不用其中的类；一个命名空间要有类才存在，所以各放一个空的标记
namespace Logic.SpellAction { class Marker { } }
namespace Logic.Derived { class Marker { } }
namespace Logic.Shared { class Marker { } }
namespace Logic.Equipment.Props { class Marker { } }
namespace Logic.Quest { class Marker { } }
namespace Logic.LPC.EFUN { class Marker { } }
