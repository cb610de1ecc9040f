// Stand-in for Uni Bullet Hell's demo namespace: the scripts only name UbhDemo in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace UbhDemo { internal class Namespace { } }
