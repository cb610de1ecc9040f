// Stand-in for Firebase Analytics' event parameter: a name and a text value; analytics record nothing.
namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
        }
    }
}
