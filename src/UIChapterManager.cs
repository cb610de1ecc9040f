using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chapter select menu (ZUI menu "UISelectChapterManager"): a row of levels per chapter, its
/// close button and its navigation buttons.
/// </summary>
public class UIChapterManager : MonoBehaviour
{
    public Button btnCloseSelectChapter;
    public ItemChapter[] itemChapters;
    public RectTransform groupButtonNavUIChapterManager;
}
