// Stand-in for JsonFx: the scripts only name JsonFx.Json in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace JsonFx.Json { internal class Namespace { } }
