// Stand-in for spine-unity's inspector attributes: [SpineEvent] marks a string field that names one of the skeleton's events; it changes nothing at run time.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineEvent : Attribute
    {
    }
}
