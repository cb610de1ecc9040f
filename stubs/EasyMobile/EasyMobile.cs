// Stand-in for EasyMobile's Audience Network ads: the scripts only name EasyMobile.Internal.AudienceNetwork in a using line, so the namespace holds one marker type (an empty namespace does not reach another assembly).
namespace EasyMobile.Internal.AudienceNetwork { internal class Namespace { } }
