/// <summary>
/// The game's UI namespace: the screens name it in a using line only.
/// </summary>
namespace UI
{
}
