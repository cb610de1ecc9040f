/// <summary>
/// Tests on arrays.
/// </summary>
public static class ArrayExtensions
{
    /// <summary>
    /// True when the array is null or holds no element.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }
}
