// Stand-in for MoreMountains' InventoryEngine: the scripts only name MoreMountains.InventoryEngine in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace MoreMountains.InventoryEngine { internal class Namespace { } }
